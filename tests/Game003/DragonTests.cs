/*
 * Plays the dragon fight in the player from a freshly packed copy of its package and checks
 * ordered pieces of the printed output. Play copies the package source into a new folder, can
 * write a dragon HP entry into the bundle text, packs it and runs the test's commands once the
 * scene switch line has been printed. InOrder searches forward from the end of each match, so the
 * expected pieces must appear in the given order, and Hidden gives the line the player prints when
 * a named object is inactive. The waits in the tests are set against the timeline above, so
 * changing the game's timing moves every check.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The dragon fight (003) played from its package, head level, with the SuperAR pad (Key1 0100/0101, Key2 0200/0201)
// or, once the pad is gone, with the gaze trigger (Mouse0).
// Timeline from the first command (the scene is entered at 1.57 s): hints at 2, 7, 12, gone at 17; flight 16.6-24.7;
// fireballs hit at ~28, 30, 32; flight 40.7-48.8; hits at ~52, 54, 56.
public class DragonTests {
    static readonly string Source = Path.Combine(PlayerProcess.SourceRoot, "003_DragonProjectJalraren", "package");
    /// <summary>
    /// 0100 and 0101 press and release the pad's key 1, 0200 and 0201 its key 2.
    /// </summary>
    const string Down = "device SuperAR_0100", Up = "device SuperAR_0101", Key2 = "device SuperAR_0200", Key2Up = "device SuperAR_0201";

    // Packs the package source, the dragon's HP set when given, and plays it from the pad's connection on.
    static string Play(int dragonHp, params string[] commands) {
        // A new data folder per call, so the HP edit never touches the package source and no two
        // tests share a package.
        var folder = Path.Combine(PlayerProcess.NewDataFolder(), "Dragon");
        Directory.CreateDirectory(folder);
        // Only top-level files are copied; File.Copy does not overwrite, which the new folder
        // makes safe to ignore.
        foreach (var file in Directory.GetFiles(Source))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        var bundle = Path.Combine(folder, "dragonproject_jalraren.unity3d");
        // A dragonHp of 0 or below keeps the bundle as packed; 200 turns the matching text into
        // `DragonHp, DragonDLL", "dragonHp_Dragon": 200`. If the text is missing, Replace changes
        // nothing and the dragon keeps its default HP.
        if (dragonHp > 0)
            File.WriteAllText(bundle, File.ReadAllText(bundle).Replace("DragonHp, DragonDLL\"", "DragonHp, DragonDLL\", \"dragonHp_Dragon\": " + dragonHp));
        var package = folder + ".hrpackage";
        HRPlayer.Start.Program.Pack(folder, package);
        // "until" blocks until the scene switch line is printed, so the test's own waits all start
        // inside the dragon scene.
        var start = new[] { "gyro 90 0 0", "wait 1", "click Device Item Single(Clone)", "until Calibration Scene==>DragonProject_Jalraren" };
        var output = PlayerProcess.Run(new[] { "--file", package, "--peripheral", "on" }, start.Concat(commands).ToArray());
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    // Each text found after the one before it.
    static void InOrder(string output, params string[] texts) {
        int at = 0;
        foreach (var text in texts) {
            // Searching from the end of the last match means two equal texts, such as two Hidden
            // lines, need two separate occurrences.
            var found = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not found in order: " + text);
            at = found + text.Length;
        }
    }

    static string Hidden(string name) {
        // The line a "show" or "where" prints when no active object has that name, so a match
        // means the object is hidden or gone.
        return "error: no active object " + name;
    }

    [Fact]
    public void TheDragonPatrolsBreathesFireballsThatKillThePlayerAtTheFourthHitAndKey1Restarts() {
        // The waits add up to 14.5, 18.5 and 27.5 s: before, during and after the first flight.
        // The dead image is checked at 43.5 s, after three hits, and at 52.5 s, after the fourth
        // at about 52.
        var output = Play(0, "wait 14.5", "where dragon_skin_EXCEPT", "wait 4", "where dragon_skin_EXCEPT",
            "wait 9", "show", "where dragon_skin_EXCEPT", "wait 16", "show PlayerDeadImage",
            "wait 9", "show PlayerDeadImage", Down, Up, "show PlayerDeadImage");
        // At waypoint 0, flying on to waypoint 1, then hovering at waypoint 2 turned to the player at the origin.
        InOrder(output, "dragon_skin_EXCEPT position (0.5, 0.0, 10.0)", "dragon_skin_EXCEPT position (-", "dragon_skin_EXCEPT position (-0.5, 0.0, 10.1) rotation (0.0, 177.1, 0.0)");
        Assert.Contains("Explosion_Dragon(Clone) [ParticleSystem]\nFireBall_Dragon(Clone) [Rigidbody, SphereCollider, DragonBullet]", output);
        InOrder(output, "FireBall_Dragon(Clone)", Hidden("PlayerDeadImage"), "PlayerDeadImage [Image]\n  RestartButton [Image, Button, UILayerController]", Hidden("PlayerDeadImage"));
    }

    [Fact]
    public void TheShieldSpinsHidesAfterTenSecondsAndTakesNineTenthsOfTheFireballs() {
        // The shield is raised at 24 s, checked spinning 0.5 s later, still shown at 9.5 s and
        // gone at 10.5 s. It covers the hits at about 28, 30 and 32, so at 55.5 s, after two more
        // hits, the player is still alive.
        var output = Play(0, "wait 24", Key2, Key2Up, "where DefendMode", "wait 0.5", "where DefendMode",
            "wait 9", "show DefendMode", "wait 1", "show DefendMode", "wait 21", "show PlayerDeadImage");
        InOrder(output, "DefendMode position (0.0, 0.0, 1.0) rotation (0.0, 0.0, 0.0)", "DefendMode position (0.0, 0.0, 1.0) rotation (0.0, 0.0, 240.0)",
            "DefendMode [PlayerDefendRota]", Hidden("DefendMode"), Hidden("PlayerDeadImage"));
    }

    [Fact]
    public void HintsShowAndHideAndTheBeamOnTheFlyingDragonFillsALaserChargeWorthTenHp() {
        // Hints 1 to 3 show at 1, 6 and 11 s and all hide at 16 s. Key 1 goes down at 40 s, before
        // the second flight, and up at 42.5 s, which leaves one charge (Course5, LeaserBtn shown).
        // The panel is empty at 48 s, and the player is alive at 51 s and dead at 53 s, after the
        // hit at about 52.
        var output = Play(0, "wait 1", "show NewbiePanel", "wait 5", "show NewbiePanel", "wait 5", "show NewbiePanel",
            "wait 5", "show NewbiePanel", "show LeaserBtn", "wait 24", Down, "wait 0.1", "show Laser_Beam_Red_Player", "wait 2.4", Up,
            "show Laser_Beam_Red_Player", "show NewbiePanel", "show LeaserBtn", "wait 5.5", "show NewbiePanel",
            "wait 3", "show PlayerDeadImage", "wait 2", "show PlayerDeadImage");
        InOrder(output, "NewbiePanel\n  Course1 [Image]\n", "NewbiePanel\n  Course2 [Image]\n", "NewbiePanel\n  Course3 [Image]\n",
            "NewbiePanel\n" + Hidden("LeaserBtn"), "执行发射激光束", "Laser_Beam_Red_Player [F3DBeam]", Hidden("Laser_Beam_Red_Player"),
            "NewbiePanel\n  Course5 [Image]\nLeaserBtn [Image, Button, CanvasGroup, UILayerController]", "NewbiePanel\n" + Hidden("PlayerDeadImage"),
            "PlayerDeadImage [Image]");
    }

    // Two charges from the beam in the first flight, then laser mode while the dragon hovers at waypoint 2.
    static readonly string[] LaserMode = { "wait 16", Down, "wait 5", Up, "wait 3", Key2, Key2Up, "show ShootBulletBtn",
        Key2, Key2Up, "show LeaserBtn", Key2, Key2Up, "show ShootBulletBtn" };

    [Fact]
    public void Key2SwitchesWeaponsAndKey1FiresLaserBulletsOnlyWhileChargesLast() {
        // Three key 1 presses in laser mode with two charges: the first shot's fire point and
        // bullets are shown, then, once the charges run out, the shoot button and the beam are
        // hidden.
        var output = Play(0, LaserMode.Concat(new[] { Down, "show Laser_RightFirePoint", Up, Down, Up, Down, Up, "wait 0.1",
            "show", "wait 0.5", "show LaserBullet_Player(Clone)", "show NewbiePanel", "wait 2.5", "show ShootBulletBtn", "show Laser_Beam_Red_Player" }).ToArray());
        InOrder(output, "ShootBulletBtn [Image, Button, CanvasGroup, UILayerController]", "LeaserBtn [Image, Button, CanvasGroup, UILayerController]",
            "ShootBulletBtn [Image, Button, CanvasGroup, UILayerController]", "Laser_RightFirePoint\n", "LaserBullet_Player(Clone)",
            "LaserBullet_Player(Clone) [Rigidbody, SphereCollider, PlayerLeaserBullet]\n  Hit [ParticleSystem]", "NewbiePanel\n  Course4 [Image]",
            Hidden("ShootBulletBtn"), Hidden("Laser_Beam_Red_Player"));
        // Three presses, two charges: two bullets in the whole hierarchy, then the first one's subtree.
        Assert.Equal(4, output.Split("LaserBullet_Player(Clone) [").Length);
    }

    [Fact]
    public void EachLaserBulletCostsTheDragon100HpItsDeathShowsTheWinImageAndKey1StartsAStrongerRound() {
        // At 200 HP the first bullet leaves the dragon alive and the second kills it, which shows
        // the win image and hides the HP bar; key 1 then restarts, and the next round, with two
        // new charges, fires two bullets that hit.
        var output = Play(200, LaserMode.Concat(new[] { Down, Up, "wait 0.6", "show DragonDeadImage", Down, Up, "wait 0.6",
            "show DragonDeadImage", "show DragonHPScrollbar", Down, Up, "show DragonDeadImage", "show DragonHPScrollbar",
            "wait 15.8", Down, "wait 5", Up, "wait 3", Key2, Key2Up, Down, Up, Down, Up, "wait 0.6", "show DragonDeadImage", "show" }).ToArray());
        InOrder(output, Hidden("DragonDeadImage"), "DragonDeadImage [Image]\n  NextRestartButton [Image, Button, UILayerController]\n" + Hidden("DragonHPScrollbar"),
            Hidden("DragonDeadImage") + "\nDragonHPScrollbar [Scrollbar]");
        // The next round's dragon (200 + 500 HP) outlives two more bullets that hit it.
        var last = output.Substring(output.LastIndexOf(Hidden("DragonDeadImage")));
        Assert.Equal(3, last.Split("LaserBullet_Player(Clone) [Rigidbody, SphereCollider, PlayerLeaserBullet]\n  Hit [ParticleSystem]").Length);
    }

    [Fact]
    public void TheHostsEscapeEndsTheGameAndItsInput() {
        // Key 1 is still held when Escape is clicked, so the release and the later press fall
        // after the game has ended and must not fire it again.
        var output = Play(0, "wait 16", Down, "wait 0.1", "show Laser_Beam_Red_Player", "click Escape Button", Up, "wait 2", Down, Up, "wait 1", "show");
        InOrder(output, "Laser_Beam_Red_Player [F3DBeam]", "Escape Scene: DragonProject_Jalraren", "DragonProject_Jalraren==>Media Jumper", "Unity Escape");
        // Everything after the last "Unity Escape" must be free of the game's scene, player, world
        // canvas and laser output.
        var after = output.Substring(output.LastIndexOf("Unity Escape"));
        Assert.DoesNotContain("DragonProject", after);
        Assert.DoesNotContain("Player_EXCEPT", after);
        Assert.DoesNotContain("Canvas_World", after);
        Assert.DoesNotContain("执行发射激光束", after);
    }

    [Fact]
    public void WithoutThePadTheGazeTriggerHoldsTheBeamFiresTheLaserAndRaisesTheShieldWhileTheDragonHovers() {
        // With the pad disconnected, holding the gaze trigger from 15.5 s runs the beam through
        // the flight and earns a charge. Clicking LeaserBtn and then pressing the trigger fires a
        // laser bullet, and the last full dump shows the shield, which was hidden just before.
        var output = Play(0, "peripheral Disconnect", "wait 15.5", "key Mouse0 down", "wait 0.1", "show Laser_Beam_Red_Player", "wait 4",
            "show LeaserBtn", "key Mouse0 up", "show Laser_Beam_Red_Player", "wait 4", "click LeaserBtn", "show DefendMode", "key Mouse0", "wait 0.5", "show");
        InOrder(output, "设置==>蓝牙手柄关", "Laser_Beam_Red_Player [F3DBeam]", "LeaserBtn [Image, Button, CanvasGroup, UILayerController]",
            Hidden("Laser_Beam_Red_Player"), Hidden("DefendMode"), "        DefendMode [PlayerDefendRota]",
            "LaserBullet_Player(Clone) [Rigidbody, SphereCollider, PlayerLeaserBullet]\n  Hit [ParticleSystem]");
    }

    // The pointer over a weapon button (UILayerController): a gaze trigger press there does not start the beam.
    [Fact]
    public void APressOverTheUIDoesNotStartTheBeam() {
        // The first hold earns a charge and shows LeaserBtn; the second press is made while
        // hovering it, and the trimmed output must end with the beam reported inactive.
        var output = Play(0, "peripheral Disconnect", "wait 15.5", "key Mouse0 down", "wait 4", "key Mouse0 up", "hover LeaserBtn",
            "key Mouse0 down", "wait 0.5", "show Laser_Beam_Red_Player");
        Assert.EndsWith(Hidden("Laser_Beam_Red_Player"), output.TrimEnd());
    }
}
