// The four scenes, built in code as the scene files would build them: objects, components and the scene's
// field values. Art and sound are blank placeholders: named clips and materials.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Screen reports active objects with these names; instantiated copies carry "(Clone)", while
    /// "Blaster" has none because blasters are built directly inside waves.
    /// </summary>
    static readonly string[] fieldNames =
        { "Blaster", "Laser(Clone)", "BoneLine(Clone)", "BlueBoneLine(Clone)", "PathBoneLine(Clone)", "Bones(Clone)", "Platform(Clone)" };
    /// <summary>
    /// Read once from the program's own folder when Game's static fields initialize; the game-over
    /// scene and Sans's dialogue share this one asset.
    /// </summary>
    static readonly TextAsset dialogueFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogue.txt")));
    /// <summary>
    /// Screen reports a blaster's eye material by these names.
    /// </summary>
    static readonly Material whiteEyes = new Material { name = "white" }, blueEyes = new Material { name = "blue" };

    /// <summary>
    /// Rebuilt by each menu load and bound to that load's MenuController; Run uses it only while
    /// scene 0 is loaded.
    /// </summary>
    static Dictionary<string, Action> buttons;
    /// <summary>
    /// Filled by Wave and FirstAttack during Fight; Screen lists its active entries.
    /// </summary>
    public static List<GameObject> waves;
    /// <summary>
    /// Set by the scene builders for Screen to read; after a load they still point at the old
    /// objects, but Screen reads each field only in the scene that sets it.
    /// </summary>
    public static GameObject player, dialogueBox, cupcakeBox;
    public static Text typer, lifeText, cupcakeText;
    public static Image hpBar, krBar;
    public static SansController sans;

    /// <summary>
    /// A clip that is only a name, which is how Screen reports music and sounds.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The parent is set before the position, so `at` is a world position: the parent setter keeps
    /// the old position, then the position setter stores it relative to the parent. The GameObject
    /// constructor adds the object to the loaded scene.
    /// </summary>
    static GameObject Make(string name, Vector3 at, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent?.transform;
        obj.transform.position = at;
        return obj;
    }

    /// <summary>
    /// The collider is centred on the object and size gives full widths, so a box 30 wide spans x
    /// -15 to 15.
    /// </summary>
    static GameObject Box(string name, Vector3 at, Vector3 size, GameObject parent = null, string tag = "Untagged")
    {
        GameObject obj = Make(name, at, parent, tag);
        obj.AddComponent<Collider>().size = size;
        return obj;
    }

    static void Menu()
    {
        var menu = Make("Menu", default).AddComponent<MenuController>();
        // Delegates bound to this menu's controller, so clicking runs its StartGame or QuitGame.
        buttons = new Dictionary<string, Action> { ["Start"] = menu.StartGame, ["Quit"] = menu.QuitGame };
    }

    static void GameOver()
    {
        typer = Make("Typer", default, null, "Typer").AddComponent<Text>();
        GameObject gameOver = Make("GameOver", default);
        gameOver.AddComponent<AudioSource>();
        var controller = gameOver.AddComponent<GameOverController>();
        controller.textDialogueFile = dialogueFile;
        controller.gameOverStarts = 45;
        controller.gameOverEnds = 47;
        controller.maxVoiceCounter = .05f;
        controller.sansVoice = Clip("voice");
    }

    static void Credits()
    {
        Make("Credits", default).AddComponent<CreditsController>();
    }

    /// <summary>The ground is x and z, y is up: the player starts at z 0 and Sans stands at z 20.</summary>
    static void Fight()
    {
        // Must come first: Wave and FirstAttack add to this list, and a new list keeps the waves
        // of an earlier fight out of it.
        waves = new List<GameObject>();
        Make("GameManager", default, null, "GameManager").AddComponent<GameManagerController>();
        AudioSource music = Make("AudioManager", default, null, "AudioManager").AddComponent<AudioSource>();
        typer = Make("Typer", default, null, "Typer").AddComponent<Text>();
        dialogueBox = Make("DialogueBox", default);
        cupcakeBox = Make("CupcakeBox", default);
        // Hidden from the start; the cupcake text is its child, so it is hidden along with it.
        cupcakeBox.SetActive(false);
        cupcakeText = Make("CupcakeText", default, cupcakeBox).AddComponent<Text>();
        lifeText = Make("LifeText", default).AddComponent<Text>();
        hpBar = Make("HPBar", default).AddComponent<Image>();
        krBar = Make("KRBar", default).AddComponent<Image>();

        // Two high and centred at y 1, so the player spans y 0 to 2 on the ground.
        player = Box("CHARA", new Vector3(0, 1, 0), new Vector3(1, 2, 1), null, "Player");
        var stats = player.AddComponent<PlayerStats>();
        stats.textBoxxer = cupcakeBox;
        stats.cupcakeText = cupcakeText;
        stats.lifeText = lifeText;
        stats.HPBar = hpBar;
        stats.KRBar = krBar;
        stats.timeBetweenKR = .5f;
        (stats.lifeUp, stats.charaDMGED, stats.deathSfx) = (Clip("life up"), Clip("hurt"), Clip("death"));
        var chara = player.AddComponent<CHARAController>();
        chara.charaAnim = player.AddComponent<Animator>();
        chara.knifeSfxSource = player.AddComponent<AudioSource>();
        chara.knifeSfx = Clip("knife");
        // A child of the player, so it moves with it. Its centre is 1.5 ahead on z, so twice the
        // distance is 3, which is not less than the summed depths 1 + 2; the overlap test is
        // strict, so the knife and the player never trigger each other.
        chara.knifeDMG = Box("Knife", new Vector3(0, 1, 1.5f), new Vector3(1, 2, 2), player);
        chara.knifeDMG.AddComponent<CHARADMGController>();
        player.AddComponent<CHARAMovementController>();

        // Sans stands 20 ahead of the player's start, on the same ground.
        GameObject sansObj = Box("Sans", new Vector3(0, 1, 20), new Vector3(2, 3, 2), null, "Sans");
        sans = sansObj.AddComponent<SansController>();
        // Screen reports this body's position as Sans's.
        sans.sansAnim = Make("SansBody", new Vector3(0, 1, 20), sansObj);
        sans.sansAnim.AddComponent<Animator>();
        // Five to the side of Sans, on the same line.
        sans.sansEvadePos = Make("EvadePoint", new Vector3(5, 1, 20), sansObj);
        sans.lBlueEye = Make("BlueEye", new Vector3(0, 2, 20), sans.sansAnim);
        sans.evadeDelay = .5f;
        sans.blinkSfx = Clip("blink");
        // A prefab, so only its copies enter the scene, and Screen finds those by "MISS(Clone)".
        sans.missTexter = Engine.Prefab(Make("MISS", default));
        // A child of the prefab, so Instantiate points each copy's missText at that copy's own
        // text.
        sans.missTexter.AddComponent<MISSController>().missText = Make("MISSText", default, sans.missTexter);
        var story = sansObj.AddComponent<NarrativeProgressionController>();
        (story.firstDialogueStarts, story.firstDialogueEnds, story.secondDialogueStarts, story.secondDialogueEnds) = (0, 2, 3, 5);
        (story.thirdDialogueStarts, story.thirdDialogueEnds, story.hitDialogue) = (6, 8, 9);
        (story.megaLovania, story.theChoice, story.dogSong) = (Clip("fight theme"), Clip("hit 13 theme"), Clip("hit 14 theme"));
        // Not a prefab, so it is a live object in the scene from the first frame.
        story.boneKiller = Make("BoneKiller", default);
        story.boneKiller.AddComponent<BoneKillerController>();
        var dialogue = sansObj.AddComponent<DialogueController>();
        dialogue.textDialogueFile = dialogueFile;
        dialogue.maxVoiceCounter = .05f;
        dialogue.sansVoice = Clip("voice");
        dialogue.textBoxxer = dialogueBox;
        sansObj.AddComponent<AudioSource>();

        // A wall 30 wide across the way at z 6, between the player's start and Sans.
        var firstTrigger = Box("FirstDialogueTrigger", new Vector3(0, 1, 6), new Vector3(30, 4, 1));
        // A prefab handed to the first trigger's controller; its own Start, Update and trigger
        // messages run only in copies.
        var secondTrigger = Engine.Prefab(Box("SecondDialogueTrigger", default, new Vector3(2, 4, 2)));
        secondTrigger.AddComponent<SecondDialogueController>();
        firstTrigger.AddComponent<FirstDialogueTriggerController>().secondDialogueTrigger = secondTrigger;
        // Behind Sans, at z 26.
        Box("EscapingZone", new Vector3(0, 1, 26), new Vector3(30, 4, 2)).AddComponent<EscapingZoneController>();

        // Each attack is built inactive and added to waves; the narrative controller holds the
        // wave objects themselves.
        story.firstAttack = FirstAttack();
        // Each lambda builds its parts under the wave object; the second attack, for example, gets
        // bone spawners on lane z 8 and a platform spawner at x -6.
        story.secondAttack = Wave("SecondAttack", w => { Spawners(w, 8, false); Platforms(w, -6); });
        story.thirdAttack = Wave("ThirdAttack", w => { Spawners(w, 8, true); Spawners(w, 13, false); });
        story.fourthAttack = Wave("FourthAttack", w => { Blaster(w, -4, 10); Blaster(w, 4, 10); });
        story.fifthAttack = Wave("FifthAttack", w => { Platforms(w, -6); Spawners(w, 10, true); });
        story.sixthAttack = Wave("SixthAttack", w => { Spawners(w, 6, false); Blaster(w, 4, 10); });
        story.seventhAttack = Wave("SeventhAttack", w => { Blaster(w, -4, 10); Platforms(w, 6); });
        story.midBattleAttack = Wave("MidBattleAttack", w => { Spawners(w, 10, true); Blaster(w, 4, 10); Platforms(w, -6); });
    }

    /// <summary>
    /// The parts are built while the wave is active, and then only the wave is switched off, so the
    /// parts keep their own active flags and all come on when the wave is activated.
    /// </summary>
    static GameObject Wave(string name, Action<GameObject> parts)
    {
        GameObject wave = Make(name, default);
        parts(wave);
        wave.SetActive(false);
        waves.Add(wave);
        return wave;
    }

    static GameObject BoneLine(string name, bool blue)
    {
        // A prefab with a Rigidbody, so each copy moves by its velocity.
        GameObject line = Engine.Prefab(Box(name, default, new Vector3(1, 2, 3)));
        line.AddComponent<BoneController>().isBlueBone = blue;
        line.AddComponent<Rigidbody>();
        return line;
    }

    /// <summary>A bone line spawner at each end of a lane across x, the front one firing +x and the back one -x.</summary>
    static void Spawners(GameObject wave, float z, bool blue)
    {
        // One prefab per lane, shared by both of its spawners.
        GameObject line = BoneLine(blue ? "BlueBoneLine" : "BoneLine", blue);
        foreach (bool back in new[] { false, true })
        {
            // The front spawner sits at x -12 and the back one at x 12, both on lane z.
            GameObject spawner = Box(back ? "BackSpawner" : "FrontSpawner", new Vector3(back ? 12 : -12, 1, z), new Vector3(1, 4, 4), wave);
            // Both look at the lane's centre: the front spawner's direction is (12, 0, 0), so it
            // faces +x, and the back one faces -x.
            spawner.transform.LookAt(new Vector3(0, 1, z));
            var controller = spawner.AddComponent<FrontBackSimpleSpawnerController>();
            controller.boneLines = line;
            controller.isBackSpawner = back;
            (controller.time2Burst, controller.burstDelay, controller.time2Spawn, controller.boneSpeed) = (3, 2, .8f, 8);
        }
    }

    /// <summary>A blaster above the lane x that, once down, fires a laser along z.</summary>
    static void Blaster(GameObject parent, float x, float z)
    {
        // Starts 20 up; Screen reports its height.
        GameObject blaster = Make("Blaster", new Vector3(x, 20, z), parent);
        var controller = blaster.AddComponent<BlasterController>();
        (controller.downValue, controller.maxAnimationTime, controller.maxEndAnimTime) = (2, 1, 1);
        GameObject anim = Make("BlasterAnim", new Vector3(x, 20, z), blaster);
        // When this animator gets the isDown trigger, StartAttack is sent to the anim object 0.3
        // seconds later, where BlasterAnimEvents receives it.
        anim.AddComponent<Animator>().events.Add(("isDown", "StartAttack", .3f));
        var events = anim.AddComponent<BlasterAnimEvents>();
        events.blaster = blaster;
        events.eyes = Make("Eyes", new Vector3(x, 20, z), anim);
        // Screen finds the eye material through this Renderer.
        events.eyes.AddComponent<Renderer>();
        (events.whiteEyesMat, events.blueEyesMat) = (whiteEyes, blueEyes);
        // A prefab 40 long along z.
        GameObject laser = Engine.Prefab(Box("Laser", default, new Vector3(2, 2, 40)));
        var laserController = laser.AddComponent<LaserController>();
        // Points at the prefab itself, so Instantiate points each copy's laserSpawn at that copy.
        laserController.laserSpawn = laser;
        laserController.laserVisual = Make("LaserVisual", default, laser);
        // The entry clip's event fires when the animator starts, so each laser copy is sent
        // DestroyLaser 0.3 seconds after its first frame.
        laser.AddComponent<Animator>().events.Add(("", "DestroyLaser", .3f));
        controller.blasterLaser = laser;
    }

    static void Platforms(GameObject wave, float x)
    {
        // A prefab moving at speed 4; its copies appear on screen as "Platform(Clone)".
        GameObject platform = Engine.Prefab(Make("Platform", default));
        platform.AddComponent<PlatformMover>().speed = 4;
        // On the ground at the given x and z -4, behind the player's start.
        var spawner = Make("PlatformSpawner", new Vector3(x, 0, -4), wave).AddComponent<PlatformSpawner>();
        (spawner.platform, spawner.startDealy, spawner.time2Wait) = (platform, .5f, 2);
    }

    /// <summary>
    /// A boned zone across the way to Sans, a bone line along the path at z 4 that ends in the trigger
    /// at its far end, three blaster sets and the invisible wall.
    /// </summary>
    static GameObject FirstAttack()
    {
        GameObject first = Make("FirstAttack", default);
        var attack = first.AddComponent<FirstAttackController>();
        // A box across the way at z 10, built inactive.
        attack.startBonedZone = Box("BonedZone", new Vector3(0, 1, 10), new Vector3(30, 2, 2), first);
        attack.startBonedZone.SetActive(false);
        // The same size as the boned zone.
        GameObject bones = Engine.Prefab(Box("Bones", default, new Vector3(30, 2, 2)));
        bones.AddComponent<BoneController>();
        attack.startBonedZone.AddComponent<BonedController>().bonedZone = bones;
        attack.boneLines = BoneLine("PathBoneLine", false);
        // At x -14 on lane z 4; after LookAt it faces +x along the lane.
        attack.pathSpawner = Make("Path", new Vector3(-14, 1, 4), first);
        attack.pathSpawner.transform.LookAt(new Vector3(0, 1, 4));
        // The far end of the same lane at x 14, which is handed the attack object.
        Box("PathEnd", new Vector3(14, 1, 4), new Vector3(2, 4, 4), first).AddComponent<FstAttackChildController>().fstAttackParent = first;
        GameObject[] sets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            sets[i] = Make("BlasterSet" + (i + 1), default, first);
            // The blaster's x comes from the inline array: set 1 at -4, set 2 at 4, set 3 at -8,
            // all at z 10.
            Blaster(sets[i], new[] { -4, 4, -8 }[i], 10);
            sets[i].SetActive(false);
        }
        (attack.firstBlasterSet, attack.secondBlasterSet, attack.thirdBlasterSet) = (sets[0], sets[1], sets[2]);
        (attack.time2Spawn2ndSet, attack.time2Spawn3rdSet, attack.time2EndInvisible) = (1.5f, 3, 6);
        // Built with Make, not Box, so the wall has no collider.
        attack.invisiWall = Make("InvisibleWall", new Vector3(0, 1, 15), first);
        // Built inactive like the other waves and listed with them.
        first.SetActive(false);
        waves.Add(first);
        return first;
    }
}
