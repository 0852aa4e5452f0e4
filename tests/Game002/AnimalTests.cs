/*
 * Plays the packed zodiac game in the player and compares printed UIController and transform dumps
 * with exact expected text. Play packs the package again on each call, picks the pad, waits out
 * the load and runs the test's commands. It also checks that the scene switched into
 * Animal_Jalraren and that nothing printed an exception. Texts builds one UIController dump
 * holding a single text child, so a chain of Texts calls only matches dumps printed back to back
 * with nothing between them.
 */
using System;
using System.IO;
using Xunit;

// The zodiac animals (002) played from their package: pointer presses, the gaze with the pad's key 1, the models' motion.
public class AnimalTests {
    // Packs 002_AnimalJalraren/package, opens it, picks the pad the game asks for, then runs the commands.
    static string Play(params string[] commands) {
        var package = PlayerProcess.Pack(Path.Combine(PlayerProcess.SourceRoot, "002_AnimalJalraren", "package"), "Animal");
        var all = new[] { "wait 2", "click Device Item Single(Clone)", "wait 60" };
        // The collection expression spreads the prefix and the test's commands into one string[].
        var output = PlayerProcess.Run(new[] { "--peripheral", "on", "--file", package }, [.. all, .. commands]);
        Assert.Contains("Calibration Scene==>Animal_Jalraren", output);
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    static string Texts(string text) {
        // The header, one child indented two spaces and a closing newline: a second child line in
        // the dump would break the concatenated match.
        return "UIController [UIController]\n  " + text + "\n";
    }

    [Fact]
    public void PressingAnAnimalShowsItsTextAloneAndTheNextIdlePressesItsNextLine() {
        // After the greeting and a 1.1 s wait, two quick clicks advance the dog's text by just one
        // line; the rat then starts with its own greeting.
        var output = Play("click Gou_Except", "show UIController", "wait 1.1", "click Gou_Except", "click Gou_Except", "show UIController",
            "click LaoShu_Except", "show UIController", "wait 1.1", "click LaoShu_Except", "show UIController");
        Assert.Contains(Texts("Text_Gou [Text] \"你好，我是狗宝宝，爱我你就点点我！\"") + Texts("Text_Gou [Text] \"我在十二生肖中排11，又叫“戌狗”，别人都喜欢叫我旺旺\"")
            + Texts("Text_LaoShu [Text] \"你好，我是鼠宝宝，戳我一下，有惊喜！\"") + Texts("Text_LaoShu [Text] \"我在十二生肖中可是老大哟，又叫“子鼠”\""), output);
    }

    [Fact]
    public void KeyOneOfThePadPressesTheAnimalTheGazeMeets() {
        // gyro 78.7 0 0 looks 11.3 degrees down, at the dog 5 ahead and 1 below; the mouse is 30 degrees to the right.
        var press = new[] { "device SuperAR_0100", "device SuperAR_0101", "show UIController" };
        // Each press prints its Key1 down and up lines; the third press looks level, where it
        // meets neither animal, so the dump still holds the rat's greeting.
        var output = Play([ "gyro 78.7 0 0", "wait 0.5", .. press, "gyro 58.13 -68.22 -71.25", "wait 0.5", .. press,
            "gyro 90 0 0", "wait 1.1", .. press ]);
        Assert.Contains(Texts("Text_Gou [Text] \"你好，我是狗宝宝，爱我你就点点我！\"") + "Key1 0\nKey1 1\n"
            + Texts("Text_LaoShu [Text] \"你好，我是鼠宝宝，戳我一下，有惊喜！\"") + "Key1 0\nKey1 1\n"
            + Texts("Text_LaoShu [Text] \"你好，我是鼠宝宝，戳我一下，有惊喜！\""), output);
    }

    [Fact]
    public void AModelGrowsSpinsOneTurnAndStopsThenShrinksWhenAnotherIsPressed() {
        // The waits catch the dog growing (1.3 at 0.5 s), full grown (1.9), mid-spin at 241° and,
        // 5.1 s on, back at 180° and still there 1 s later, so the spin has stopped; after the rat
        // is pressed it is back at 0.8 and one lower.
        var output = Play("click Gou_Except", "wait 0.5", "where Gou_Except", "wait 1.1", "where Gou_Except",
            "click Gou_Except", "wait 1.1", "click Gou_Except", "wait 1", "where Gou_Except", "click Gou_Except", "show UIController",
            "wait 5.1", "where Gou_Except", "wait 1", "where Gou_Except", "click Gou_Except", "show UIController",
            "click LaoShu_Except", "wait 2", "where Gou_Except");
        Assert.Contains("Gou_Except position (0.0, -1.0, 5.0) rotation (0.0, 180.0, 0.0) scale (1.3, 1.3, 1.3)\n"
            + "Gou_Except position (0.0, -2.0, 5.0) rotation (0.0, 180.0, 0.0) scale (1.9, 1.9, 1.9)\n"
            + "Gou_Except position (0.0, -2.0, 5.0) rotation (0.0, 241.0, 0.0) scale (1.9, 1.9, 1.9)\n"
            + Texts("Text_Gou [Text] \"看我旋转，带你飞\"")
            + "Gou_Except position (0.0, -2.0, 5.0) rotation (0.0, 180.0, 0.0) scale (1.9, 1.9, 1.9)\n"
            + "Gou_Except position (0.0, -2.0, 5.0) rotation (0.0, 180.0, 0.0) scale (1.9, 1.9, 1.9)\n"
            + Texts("Text_Gou [Text] \"我是人类最忠实的伙伴\"")
            + "Gou_Except position (0.0, -1.0, 5.0) rotation (0.0, 180.0, 0.0) scale (0.8, 0.8, 0.8)\n", output);
    }

    [Fact]
    public void PressingAnotherAnimalWhileAModelGrowsShrinksItAndItCanBePressedAgain() {
        // The rat is pressed 0.5 s into the dog's growth: 2 s later the dog is back at 0.8 while
        // the rat is full grown, and the next press on the dog starts again from its greeting.
        var output = Play("click Gou_Except", "wait 0.5", "click LaoShu_Except", "wait 2", "where Gou_Except", "where LaoShu_Except",
            "wait 1.1", "click Gou_Except", "show UIController");
        Assert.Contains("Gou_Except position (0.0, -1.0, 5.0) rotation (0.0, 180.0, 0.0) scale (0.8, 0.8, 0.8)\n"
            + "LaoShu_Except position (2.5, -2.0, 4.3) rotation (0.0, 210.0, 0.0) scale (1.9, 1.9, 1.9)\n"
            + Texts("Text_Gou [Text] \"你好，我是狗宝宝，爱我你就点点我！\""), output);
    }
}
