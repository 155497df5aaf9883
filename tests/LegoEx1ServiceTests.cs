using System;
using System.IO;
using Xunit;

public class LegoEx1ServiceTests
{
    /// <summary>
    /// Main reads until the input ends, so each call runs the whole script before returning; the
    /// console stays redirected afterwards.
    /// </summary>
    private static string[] Run(params string[] input)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(string.Join("\n", input)));
        Console.SetOut(output);
        Program.Main();
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void ButtonAEnablesTheMotorsAndGetReportsIt()
    {
        Assert.Equal(new[] { "MotorEnabled False", "MotorEnabled False", "MotorEnabled True" },
            Run("get", "stick 1 1", "b", "get", "a", "get"));
    }

    [Fact]
    public void ThumbsticksDriveOneWheelEach()
    {
        Assert.Equal(new[] { "drive 0.5 -0.5" }, Run("a", "stick 0.5 -0.5"));
    }

    [Fact]
    public void BumperPressStopsBothWheels()
    {
        Assert.Equal(new[] { "drive 1 1", "Pressed!", "drive 0 0", "drive 0.25 0" },
            Run("a", "stick 1 1", "bump", "release", "stick 0.25 0"));
    }
}
