// The start: does the host's part for LegoEx1Service and stands in for the robot's devices.
using System;
using System.Globalization;
using Microsoft.Ccr.Core;
using Microsoft.Dss.ServiceModel.Dssp;
using Microsoft.Robotics.Services.ContactSensor.Proxy;
using Microsoft.Robotics.Services.Drive.Proxy;
using Microsoft.Robotics.Services.Sample.XInputGamepad.Proxy;
using Robotics.LegoEx1;

public class Program
{
    public static void Main()
    {
        // float.Parse and the drive lines both use the current culture, so this keeps "0.5"
        // parsing and printing as 0.5 even where the decimal mark is a comma.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var bumper = new ContactSensorArrayOperations();
        var drive = new DriveOperations();
        var gamepad = new XInputGamepadOperations();
        PortSet bumperSubscriber = null, gamepadSubscriber = null;
        // A port set posted into the bumper's port set becomes the target of bump and release; the
        // receive stays active, so a later one replaces the earlier.
        Arbiter.Receive<ContactSensorArrayOperations>(true, bumper, port => bumperSubscriber = port).Activate();
        Arbiter.Receive<XInputGamepadOperations>(true, gamepad, port => gamepadSubscriber = port).Activate();
        // Each drive request prints as "drive left right", which are the lines the tests compare.
        Arbiter.Receive<SetDrivePowerRequest>(true, drive,
            request => Console.WriteLine($"drive {request.LeftWheelPower} {request.RightWheelPower}")).Activate();
        var creationPort = new DsspServiceCreationPort { ["bumper"] = bumper, ["drive"] = drive, ["XInputGamepad"] = gamepad };
        // Start runs synchronously and sets creationPort.MainPort to the service's main port,
        // which the get command posts to.
        new LegoEx1Service(creationPort).StartService();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line gives null and, like an unknown word, matches no case.
            switch (words.Length > 0 ? words[0] : null)
            {
                case "a":
                case "b":
                    gamepadSubscriber.Post(new ButtonsChanged { Body = { A = words[0] == "a" } });
                    break;
                case "stick":
                    // Needs two numbers after the word; a missing or unparsable one throws and
                    // ends Main.
                    gamepadSubscriber.Post(new ThumbsticksChanged { Body = { LeftY = float.Parse(words[1]), RightY = float.Parse(words[2]) } });
                    break;
                case "bump":
                case "release":
                    bumperSubscriber.Post(new Update { Body = { Pressed = words[0] == "bump" } });
                    break;
                case "get":
                    var get = new Get();
                    creationPort.MainPort.Post(get);
                    // The receive is one-time: it prints once, when the state reaches the response
                    // port.
                    Arbiter.Receive<LegoEx1State>(false, get.ResponsePort,
                        state => Console.WriteLine("MotorEnabled " + state.MotorEnabled)).Activate();
                    break;
            }
        }
    }
}
