// Stand-ins for the drive, contact sensor and gamepad partner proxies: only the messages and
// operations this service uses. The devices are not here; whoever serves a partner plays them.
using Microsoft.Ccr.Core;

namespace Microsoft.Robotics.Services.Drive.Proxy
{
    public sealed class Contract { public const string Identifier = "urn:legoex1-stand-in:drive"; }

    public class SetDrivePowerRequest { public double LeftWheelPower, RightWheelPower; }

    public class DriveOperations : PortSet
    {
        /// <summary>
        /// Posts the request and returns nothing, unlike the real drive proxy, whose SetDrivePower
        /// returns a port carrying the response or a fault.
        /// </summary>
        public void SetDrivePower(SetDrivePowerRequest request) => Post(request);
    }
}

namespace Microsoft.Robotics.Services.ContactSensor.Proxy
{
    public sealed class Contract { public const string Identifier = "urn:legoex1-stand-in:contactsensor"; }

    public class ContactSensor { public bool Pressed; }

    public class Update { public ContactSensor Body = new ContactSensor(); }

    public class ContactSensorArrayOperations : PortSet
    {
        public void Subscribe(ContactSensorArrayOperations port) => Post(port);
    }
}

namespace Microsoft.Robotics.Services.Sample.XInputGamepad.Proxy
{
    public sealed class Contract { public const string Identifier = "urn:legoex1-stand-in:xinputgamepad"; }

    public class Thumbsticks { public float LeftY, RightY; }

    public class Buttons { public bool A; }

    public class ThumbsticksChanged { public Thumbsticks Body = new Thumbsticks(); }

    public class ButtonsChanged { public Buttons Body = new Buttons(); }

    public class XInputGamepadOperations : PortSet
    {
        public void Subscribe(XInputGamepadOperations port) => Post(port);
    }
}
