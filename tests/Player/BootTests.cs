/*
 * Starts the player with no arguments and checks its boot log: the version, the start scene, the
 * editor bridge calls, and an unknown command reported without an exception.
 */
using Xunit;

public class BootTests {
    [Fact]
    public void PlayerBootsIntoMediaJumperAndCallsTheEditorBridge() {
        var output = PlayerProcess.Run(new string[0], "wait 1", "show Rotate Camera", "bogus");
        Assert.Contains("播放器版本: 1.2.2", output);
        Assert.Contains("Start Scene==>Media Jumper", output);
        Assert.Contains("Unity Start", output);
        Assert.Contains("Extension UI Container(Destroy Except)", output);
        Assert.Contains("error: unknown command bogus", output);
        Assert.DoesNotContain("Exception", output);
    }
}
