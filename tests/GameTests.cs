// One short test a job of ../shared/jobs.md, played through the example's scenes with keys and frames, then
// the rules that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test drives the same static Game, Engine, Input and Cursor state, so runs are kept serial
/// and each test begins with Game.Start, directly or through Fight, Opening or ToHits.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Commands go to Game.Run in order and only the screen after the last one is returned; with no
    /// commands the result is null.
    /// </summary>
    static string Run(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands) screen = Game.Run(command);
        return screen;
    }

    /// <summary>
    /// Objects that are inactive, or sit under an inactive parent, are left out, so a deactivated
    /// object and a destroyed one both count as gone.
    /// </summary>
    static int Count(string name) => Engine.objects.Count(o => o.activeInHierarchy && o.name == name);

    /// <summary>
    /// Takes the number before the slash, so "72/92" gives 72; text without a number there makes
    /// int.Parse throw.
    /// </summary>
    static int Life() => int.Parse(Game.lifeText.text.Split('/')[0]);

    /// <summary>
    /// First throws when no wave has that exact name, which fails the test at once.
    /// </summary>
    static GameObject Wave(string name) => Game.waves.First(w => w.name == name);

    /// <summary>
    /// Clicking Start in the menu loads scene 1, the fight, as the menu test checks.
    /// </summary>
    static void Fight()
    {
        Game.Start();
        Run("click Start");
    }

    /// <summary>Presses keys until the dialogue box closes.</summary>
    static void Talk()
    {
        // The cap of 3000 presses ends the loop if the box never closes; the caller then goes on
        // with the box still shown.
        for (int i = 0; i < 3000 && Game.dialogueBox.activeSelf; i++) Run("press Return");
    }

    /// <summary>Both opening dialogues: the first attack starts as the second one closes.</summary>
    static void Opening()
    {
        Fight();
        Run("hold W 0.6");
        Talk();
        // The second trigger lies at the player's z after the first dialogue, so stepping up and
        // back crosses it.
        Run("hold W 0.3", "hold S 0.3");
        Talk();
    }

    /// <summary>Through the first attack and the third dialogue, to where Sans can be hit.</summary>
    static void ToHits()
    {
        Opening();
        // Ten seconds outlast the first attack, whose own test sees it gone after 10.6 s.
        Run("wait 10");
        Talk();
    }

    static void Hit()
    {
        // Walks up to Sans and strikes; the first wait covers his dodge and line, the last lets
        // the next wave begin.
        Run("hold W 1.7", "press LeftControl", "wait 2");
        Talk();
        Run("wait 2");
    }

    [Fact]
    public void MenuShowsTheCursorAndItsButtonsStartOrQuit()
    {
        Game.Start();
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Contains("scene 1: fight", Run("click Start"));
        Game.Start();
        Assert.Contains("the game has quit", Run("click Quit"));
        // The flag is static and would stay set for later tests, so it is cleared here.
        Application.hasQuit = false;
    }

    [Fact]
    public void EscapeInTheFightLoadsTheMenu()
    {
        Fight();
        Assert.Contains("scene 0: menu", Run("press Escape"));
    }

    [Fact]
    public void PlayerWalksStopsForADialogueAndWalksAfterIt()
    {
        Fight();
        Run("hold D 0.2", "hold W 0.6");
        Vector3 at = Game.player.transform.position;
        // Two units in 0.2 s, ten 0.02 s frames, is 0.2 a frame or 10 units a second; the third
        // argument is decimal places.
        Assert.Equal(2, at.x, 3);
        Assert.True(at.z > 5);
        Run("hold W 1");
        // A further second of W moves nothing, because the dialogue has stopped the player.
        Assert.Equal(at.z, Game.player.transform.position.z);
        Talk();
        Run("hold A 0.2");
        // The same 0.2 s back along x returns to 0, so walking works again after the box closes.
        Assert.Equal(0, Game.player.transform.position.x, 3);
    }

    [Fact]
    public void OpeningTriggersStartTheFirstAndSecondDialogues()
    {
        Fight();
        string screen = Run("hold W 0.6", "wait 0.5");
        Assert.Contains("dialogue box: shown", screen);
        Assert.Contains("voice", screen);
        Assert.StartsWith("oh. hey", Game.typer.text);
        // Text is typed out over time, so half a second in shows fewer than 12 letters of the
        // line.
        Assert.True(Game.typer.text.Length < 12);
        Talk();
        GameObject second = Engine.objects.Single(o => o.name == "SecondDialogueTrigger(Clone)");
        // Checked within 0.5 units, so the short step up and back in Opening is sure to cross it.
        Assert.Equal(Game.player.transform.position.z, second.transform.position.z, 0.5);
        Run("hold W 0.3", "hold S 0.3", "wait 1");
        Assert.StartsWith("still", Game.typer.text);
    }

    [Fact]
    public void SecondDialogueStartsTheFightAndAHitShowsItsLine()
    {
        Opening();
        string screen = Run("wait 0.8");
        Assert.Contains("waves: FirstAttack", screen);
        Assert.Contains("music: fight theme", screen);
        Assert.Contains("blink", screen);
        // The blink puts the player back at z 0 as the fight starts.
        Assert.Equal(0, Game.player.transform.position.z, 3);
        Run("wait 10");
        Talk();
        Run("hold W 1.7", "press LeftControl", "wait 3");
        Assert.Equal("nope. too slow.", Game.typer.text);
        Talk();
        Assert.Contains("waves: SecondAttack", Run("wait 1"));
    }

    [Fact]
    public void FirstAttackRunsItsZoneBoneLineBlastersAndWall()
    {
        Opening();
        var attack = Wave("FirstAttack").GetComponent<FirstAttackController>();
        Run("wait 1.1");
        Assert.True(attack.startBonedZone.activeSelf);
        // A second later a PathBoneLine is on screen; 1.5 s after that none is active.
        Assert.Contains("PathBoneLine(Clone)", Run("wait 1"));
        Run("wait 1.5");
        Assert.Equal(0, Count("PathBoneLine(Clone)"));
        Assert.True(attack.firstBlasterSet.activeSelf);
        Assert.False(attack.secondBlasterSet.activeSelf);
        Run("wait 7");
        Assert.True(attack.thirdBlasterSet.activeSelf);
        Assert.False(attack.invisiWall.activeSelf);
        // After about 10.6 s the attack has shown its third blaster set, dropped its wall and
        // switched itself off.
        Assert.False(attack.gameObject.activeSelf);
        Assert.StartsWith("huh.", Game.typer.text);
    }

    [Fact]
    public void Fire1SwingsTheKnifeForOneSecond()
    {
        Fight();
        GameObject knife = Game.player.GetComponent<CHARAController>().knifeDMG;
        Assert.Contains("knife x1", Run("press Mouse0"));
        Assert.True(knife.activeSelf);
        Run("wait 1");
        Assert.False(knife.activeSelf);
    }

    [Fact]
    public void SansDodgesAHitWithAMissThenReturnsAndTalks()
    {
        ToHits();
        string screen = Run("hold W 1.7", "press LeftControl", "wait 0.5");
        Assert.Contains("sans: GOAL at (5.0, 1.0, 20.0)", screen);
        Assert.Contains("MISS facing", screen);
        GameObject miss = Engine.objects.Single(o => o.name == "MISS(Clone)");
        // A forward vector turned to z below -0.99 means the MISS text faces back along -z.
        Assert.True(miss.GetComponent<MISSController>().missText.transform.TransformDirection(Vector3.forward).z < -0.99f);
        screen = Run("wait 1");
        // One second later Sans's goal is back at x 0 and the MISS object is gone.
        Assert.Contains("sans: GOAL at (0.0, 1.0, 20.0)", screen);
        Assert.DoesNotContain("MISS", screen);
        Run("wait 0.5");
        Assert.StartsWith("nope", Game.typer.text);
    }

    [Fact]
    public void HitAfterTheLastDodgeSendsSansAwayAndTheCreditsBackToTheMenu()
    {
        ToHits();
        // With no dodges left the next strike lands rather than being dodged.
        Game.sans.evadeCounter = 0;
        Run("hold W 1.7", "press LeftControl", "wait 1");
        Assert.Equal(SansController.STATE.DEAD, Game.sans.state);
        Assert.True(Game.sans.transform.position.z > 40);
        // The fight scene holds 5.9 s after his fall, credits come by 6.1 s and the menu 7.1 s
        // after that.
        Assert.Contains("scene 1: fight", Run("wait 5.9"));
        Assert.Contains("scene 3: credits", Run("wait 0.2"));
        Assert.Contains("scene 0: menu", Run("wait 7.1"));
    }

    [Fact]
    public void LaserHurtsAtOnceAndKarmaDrainsTheLifeFigure()
    {
        Opening();
        Run("wait 1", "hold A 0.4", "wait 3");
        // A full bar after the laser has fired shows that it has not reached the player yet.
        Assert.Equal(1, Game.hpBar.fillAmount);
        string screen = Run("wait 0.5");
        Assert.Contains("purple", screen);
        Assert.True(Game.hpBar.fillAmount < 0.9f);
        // The bar sits below the life figure's share of 92, so it runs ahead of the life text
        // while karma drains.
        Assert.True(Game.hpBar.fillAmount < Life() / 92f);
        Assert.True(Game.krBar.fillAmount < 1);
    }

    [Fact]
    public void BlasterSlidesDownFiresALaserAndLeaves()
    {
        Opening();
        var attack = Wave("FirstAttack").GetComponent<FirstAttackController>();
        Run("wait 3.6");
        var blaster = attack.firstBlasterSet.GetComponentInChildren<BlasterController>();
        var events = blaster.GetComponentInChildren<BlasterAnimEvents>();
        Assert.Equal(BlasterController.STATE.SPAWNED, blaster.state);
        // The eyes' material goes from white to blue as the blaster moves from SPAWNED to ATTACK.
        Assert.Equal("white", events.eyes.GetComponent<Renderer>().material.name);
        Run("wait 1.2");
        Assert.Equal(BlasterController.STATE.ATTACK, blaster.state);
        Assert.Equal("blue", events.eyes.GetComponent<Renderer>().material.name);
        var laser = Engine.objects.Single(o => o.activeInHierarchy && o.name == "Laser(Clone)").GetComponent<LaserController>();
        // The laser's visual goes with DISABLED, the blaster a second later and the laser object
        // one more second on.
        Assert.Contains(laser.laserVisual, Engine.objects);
        Run("wait 0.5");
        Assert.Equal(BlasterController.STATE.DISABLED, blaster.state);
        Assert.False(events.eyes.activeSelf);
        Assert.DoesNotContain(laser.laserVisual, Engine.objects);
        Run("wait 1");
        Assert.DoesNotContain(blaster.gameObject, Engine.objects);
        Assert.Contains(laser.gameObject, Engine.objects);
        Run("wait 1");
        Assert.DoesNotContain(laser.gameObject, Engine.objects);
    }

    [Fact]
    public void BoneLinesCrossToTheFarSpawnerAndDialoguesClearThem()
    {
        ToHits();
        Hit();
        GameObject line = Engine.objects.First(o => o.name == "BoneLine(Clone)");
        Run("wait 3");
        Assert.DoesNotContain(line, Engine.objects);
        Assert.True(Count("BoneLine(Clone)") > 0);
        Run("hold W 1.7", "press LeftControl", "wait 2");
        Assert.True(Game.dialogueBox.activeSelf);
        Assert.Equal(0, Count("BoneLine(Clone)"));
        Talk();
        // Frames with a new line: a gap over 1.5 s parts two bursts, and no burst outlasts time2Burst (3 s).
        var seen = Engine.objects.ToHashSet();
        var spawns = new System.Collections.Generic.List<int>();
        // 750 frames of 0.02 s watch 15 s of the fight.
        for (int frame = 0; frame < 750; frame++)
        {
            Run("wait 0.02");
            // HashSet.Add is true only for an object not seen before, so the count is the lines
            // new this frame.
            if (Engine.objects.Where(o => o.name == "BoneLine(Clone)").Count(seen.Add) > 0) spawns.Add(frame);
        }
        Assert.True(spawns.Count > 8);
        for (int i = 1, start = spawns[0]; i < spawns.Count; i++)
        {
            // 75 frames are 1.5 s and 150 frames are 3 s, the two limits in the comment above.
            if (spawns[i] - spawns[i - 1] > 75) start = spawns[i];
            Assert.InRange(spawns[i] - start, 0, 150);
        }
    }

    [Fact]
    public void PlatformsComeAfterTheDelayThenEveryIntervalAndSlideAlongZ()
    {
        ToHits();
        Run("hold W 1.7", "press LeftControl", "wait 2");
        Talk();
        Assert.Equal(0, Count("Platform(Clone)"));
        Run("wait 0.6");
        GameObject platform = Engine.objects.Single(o => o.name == "Platform(Clone)");
        float z = platform.transform.position.z;
        Run("wait 2");
        // The first platform shows at 0.6 s and the second by 2.6 s, and the first has slid 7.5 to
        // 8.5 units in 2 s, about 4 a second.
        Assert.Equal(2, Count("Platform(Clone)"));
        Assert.InRange(platform.transform.position.z - z, 7.5f, 8.5f);
    }

    [Fact]
    public void BonedZoneTrapsThePlayerOnceAndEndsTheGame()
    {
        Opening();
        Run("wait 1.5", "hold W 1");
        Vector3 at = Game.player.transform.position;
        // Walking into the zone spawns one Bones object and holds the player in place.
        Assert.Equal(1, Count("Bones(Clone)"));
        Run("hold W 0.2");
        Assert.Equal(at.z, Game.player.transform.position.z);
        // ResumeMove frees the player; walking back in spawns no second Bones, and the scene turns
        // to game over within about half a second.
        Game.player.SendMessage("ResumeMove");
        Run("hold S 0.3", "hold W 0.4");
        Assert.Equal(1, Count("Bones(Clone)"));
        Assert.Contains("scene 1: fight", Run("wait 0.05"));
        Assert.Contains("scene 2: game over", Run("wait 0.5"));
    }

    [Fact]
    public void DeathLoadsTheGameOverWhoseLastKeyReloadsTheFight()
    {
        Fight();
        Game.player.SendMessage("ReceiveDamage", 100f);
        // Up to 200 waits of 0.1 s, 20 s in all, let the life drain to 0 before the scene changes.
        for (int i = 0; i < 200 && Engine.scene == 1; i++) Run("wait 0.1");
        Assert.Equal("0/92", Game.lifeText.text);
        Assert.Contains("scene 2: game over", Run("wait 0.5"));
        Assert.Contains("text: \"looks like", Run("wait 3"));
        // After up to 500 presses the last line is up; the next press keeps the game-over scene
        // for now and the fight loads a second later.
        for (int i = 0; i < 500 && Game.typer.text != "one more try won't hurt. much."; i++) Run("press Return");
        Assert.Contains("scene 2: game over", Run("press Return"));
        Assert.Contains("scene 1: fight", Run("wait 1"));
    }

    [Fact]
    public void CupcakeFillsLifeAndTheBarLessKarmaWithAMessage()
    {
        Fight();
        Game.player.SendMessage("ReceiveDamage", 20f);
        string screen = Run("press G");
        Assert.Contains("life: 92/92", screen);
        // The bar stays at 72/92 to two places while life is full: the cupcake fills the figure,
        // not the bar.
        Assert.Equal(72 / 92f, Game.hpBar.fillAmount, 2);
        Assert.StartsWith("You ate", Game.cupcakeText.text);
        Assert.True(Game.cupcakeBox.activeSelf);
        Run("wait 1.6");
        Assert.False(Game.cupcakeBox.activeSelf);
    }

    [Fact]
    public void EscapingZonePushesThePlayerBackFreeToStrike()
    {
        ToHits();
        Game.player.SendMessage("HoldAttack");
        Run("hold W 2.5");
        // After 2.5 s of W the zone has pushed the player back to somewhere between z 5 and 24.
        Assert.InRange(Game.player.transform.position.z, 5, 24);
        Assert.Contains("blink", Run("wait 1"));
        Assert.Equal(0, Game.player.transform.position.z, 3);
        // The held attack no longer blocks the knife after the blink.
        Assert.Contains("knife", Run("press LeftControl"));
    }

    // The rules that the jobs rest on.

    [Fact]
    public void DialogueWaitsForAKeyAndTheKeyThatFinishesTheLastLineLeavesTheBox()
    {
        Fight();
        Run("hold W 0.6", "wait 3");
        Assert.Equal("oh. hey there. didn't expect company today.", Game.typer.text);
        Run("wait 2");
        // Two more seconds without a key leave the finished line unchanged.
        Assert.Equal("oh. hey there. didn't expect company today.", Game.typer.text);
        Run("press Return", "press Return", "wait 1");
        Assert.Equal("you've walked a long way to get here, kid.", Game.typer.text);
        Run("press Return");
        // The last line is 42 letters long, so the loop stops once it is typed out and the box is
        // still up.
        for (int i = 0; i < 100 && Game.typer.text.Length < 42; i++) Run("press Return");
        Assert.Equal("maybe stop for a second and think it over.", Game.typer.text);
        Assert.True(Game.dialogueBox.activeSelf);
        Run("press Return");
        Assert.False(Game.dialogueBox.activeSelf);
        // A key in the frame that a line before the last one finishes leaves it up to be read.
        Run("hold W 0.3", "hold S 0.3");
        for (int i = 0; i < 100 && Game.typer.text != "still coming? ok. no hard feelings."; i++) Run("press Return");
        Assert.Equal("still coming? ok. no hard feelings.", Game.typer.text);
    }

    [Fact]
    public void KarmaDrainsFasterInsideAndTheLifeTurnsWhiteOnceDrained()
    {
        Fight();
        Game.player.SendMessage("ReceiveDamage", 20f);
        Run("wait 1");
        // Life lost in the second inside the damage, against the next second after ExitDamage; for
        // example 6 inside and 2 outside passes.
        int inside = 92 - Life();
        Game.player.SendMessage("ExitDamage");
        Run("wait 1");
        int outside = 92 - inside - Life();
        Assert.True(inside > 2 * outside && outside > 0);
        Assert.Contains("purple", Run("wait 1"));
        // Ten more seconds end with life at 72, the full 20 damage drained and the figure white
        // again.
        Assert.Contains("life: 72/92 (white)", Run("wait 10"));
    }

    [Fact]
    public void KarmaNeverGoesBeyondLifeAndCupcakesRunOut()
    {
        Fight();
        Game.player.SendMessage("ReceiveDamage", 150f);
        Run("press G");
        // Damage of 150 is more than the 92 life, and the bar stops at 0 rather than going below.
        Assert.Equal(0, Game.hpBar.fillAmount);
        // The tuple runs the key press first, then reads the message; six cupcakes in all, so the
        // seventh press finds none.
        for (int i = 0; i < 5; i++) Assert.StartsWith("You ate", (Run("press G"), Game.cupcakeText.text).Item2);
        Run("press G");
        Assert.Equal("You don't have any cupcakes left.", Game.cupcakeText.text);
    }

    [Fact]
    public void NoCupcakeWhileADialogueHoldsTheBox()
    {
        Fight();
        Run("hold W 0.6", "press G");
        Assert.False(Game.cupcakeBox.activeSelf);
        // The count stays at its full 6 because the open dialogue blocks eating.
        Assert.Equal(6, Game.player.GetComponent<PlayerStats>().cupcakeCounter);
    }

    [Fact]
    public void SansCountsAHitOnlyWhileIdleAndFallsAfterHisLastDodge()
    {
        ToHits();
        Game.sans.evadeCounter = 1;
        // The first hit takes the last dodge and sets EVADE; the second, sent while he is not
        // idle, changes nothing.
        Game.sans.SendMessage("ReceiveDamage", 1f);
        Game.sans.SendMessage("ReceiveDamage", 1f);
        Assert.Equal(0, Game.sans.evadeCounter);
        Assert.Equal(SansController.STATE.EVADE, Game.sans.state);
        Run("wait 2");
        Talk();
        Run("wait 2");
        Game.sans.SendMessage("ReceiveDamage", 1f);
        // With no dodges left a hit while idle drops him to DEAD.
        Assert.Equal(SansController.STATE.DEAD, Game.sans.state);
    }

    [Fact]
    public void BlueBonesHurtOnlyAMovingPlayerAndWhiteOnesAlways()
    {
        Fight();
        Game.player.transform.position = new Vector3(0, 1, 8);
        // The third attack is switched on directly with the player put at z 8.
        Wave("ThirdAttack").SetActive(true);
        Run("wait 3");
        // Standing still among blue bones for 3 s costs nothing; holding Space for 3 s there does
        // hurt.
        Assert.Equal(1, Game.hpBar.fillAmount);
        Run("hold Space 3");
        Assert.True(Game.hpBar.fillAmount < 1);
        float hp = Game.hpBar.fillAmount;
        // At z 13 the bar drops even with no key held, where the white bones are.
        Game.player.transform.position = new Vector3(0, 1, 13);
        Run("wait 3");
        Assert.True(Game.hpBar.fillAmount < hp);
    }

    [Fact]
    public void KnifeIgnoresASwingDuringItsSecondAndWhileHeld()
    {
        Fight();
        Run("press LeftControl", "wait 0.5");
        // A second press half a second in is ignored; after 1.1 s in all the knife swings again.
        Assert.DoesNotContain("knife", Run("press LeftControl"));
        Assert.Contains("knife", Run("wait 0.6", "press LeftControl"));
        Run("wait 1.1");
        Game.player.SendMessage("HoldAttack");
        // While HoldAttack is in force a press gives no knife.
        Assert.DoesNotContain("knife", Run("press LeftControl"));
    }

    [Fact]
    public void FightSwapsWavesAndMusicInOrderAcrossTheFourteenHits()
    {
        ToHits();
        // Each entry is the wave expected after that hit; the empty last entry means no wave after
        // the fourteenth.
        string[] waves = { "SecondAttack", "ThirdAttack", "FourthAttack", "FifthAttack", "SixthAttack", "SeventhAttack",
            "ThirdAttack", "FifthAttack", "SecondAttack", "SixthAttack", "SeventhAttack", "FourthAttack", "MidBattleAttack", "" };
        for (int hit = 1; hit <= 14; hit++)
        {
            Game.sans.SendMessage("ReceiveDamage", 1f);
            Run("wait 2");
            if (hit == 14) Assert.Equal("...guess that's it, then.", Game.typer.text);
            Talk();
            string screen = Run("wait 1.6");
            // The line feed after the name ends the match there, so the empty entry checks an
            // empty waves line; carriage returns are removed first.
            Assert.Contains("waves: " + waves[hit - 1] + "\n", screen.Replace("\r", ""));
            if (hit >= 13) Assert.Contains(hit == 13 ? "music: hit 13 theme" : "music: hit 14 theme", screen);
        }
    }
}
