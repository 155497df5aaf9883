/*
 * Drives a two-wheel drive partner from gamepad thumbsticks and stops it when a bumper contact
 * sensor reports a press. Start subscribes to the bumper and gamepad partners and activates
 * persistent receivers that route their notifications to the handlers. Thumbstick moves reach the
 * drive only after the A button has set MotorEnabled in the shared state, and no handler here
 * clears it, so after a bumper stop the next stick movement drives again. Get returns that state.
 */
using Microsoft.Ccr.Core;
using Microsoft.Dss.Core.Attributes;
using Microsoft.Dss.ServiceModel.Dssp;
using Microsoft.Dss.ServiceModel.DsspServiceBase;
using W3C.Soap;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using xg = Microsoft.Robotics.Services.Sample.XInputGamepad.Proxy;
using drive = Microsoft.Robotics.Services.Drive.Proxy;
using contact = Microsoft.Robotics.Services.ContactSensor.Proxy;

namespace Robotics.LegoEx1
{
    /// <summary>
    /// Implementation class for LegoEx1 Service
    /// </summary>
    [Contract(Contract.Identifier)]
    [DisplayName("LegoEx1")]
    [Description("The LegoEx1 Service")]
    public class LegoEx1Service : DsspServiceBase
    {
        /// <summary>
        /// _state
        /// </summary>
        private LegoEx1State _state = new LegoEx1State();
        
        /// <summary>
        /// _main Port
        /// </summary>
        [ServicePort("/legoex1", AllowMultipleInstances=false)]
        private LegoEx1Operations _mainPort = new LegoEx1Operations();

        /// <summary>
        /// Its notifications arrive through the subscription made in Start, not on this port.
        /// </summary>
        [Partner("bumper", Contract = contact.Contract.Identifier, CreationPolicy = PartnerCreationPolicy.CreateAlways)]
        contact.ContactSensorArrayOperations _bumperPort = new contact.ContactSensorArrayOperations();

        [Partner("drive", Contract = drive.Contract.Identifier, CreationPolicy = PartnerCreationPolicy.CreateAlways)]
        drive.DriveOperations _drivePort = new drive.DriveOperations();

        /// <summary>
        /// Unlike the other partners, this one is bound from a partner list entry instead of always
        /// being created.
        /// </summary>
        [Partner(
            "XInputGamepad",
            Contract = xg.Contract.Identifier,
            CreationPolicy = PartnerCreationPolicy.UsePartnerListEntry)]
        xg.XInputGamepadOperations _gamepadPort = new xg.XInputGamepadOperations();

        /// <summary>
        /// Default Service Constructor
        /// </summary>
        public LegoEx1Service(DsspServiceCreationPort creationPort) : 
                base(creationPort)
        {
        }
        
        /// <summary>
        /// Service Start
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Notifications go to this separate local port, which is what the receiver below
            // listens on.
            contact.ContactSensorArrayOperations bumper = new contact.ContactSensorArrayOperations();
            _bumperPort.Subscribe(bumper);

            // Passing true keeps the receiver active for every update, not just the first.
            Activate(Arbiter.Receive<contact.Update>(true, bumper, BumperHandler));

            xg.XInputGamepadOperations gamepad = new xg.XInputGamepadOperations();
            _gamepadPort.Subscribe(gamepad);
            Activate(Arbiter.Receive<xg.ThumbsticksChanged>(true, gamepad, ThumbstickHandler));
            Activate(Arbiter.Receive<xg.ButtonsChanged>(true, gamepad, ButtonHandler));
        }
        void ThumbstickHandler(xg.ThumbsticksChanged sticks)
        {
            if (_state.MotorEnabled)
            {
                drive.SetDrivePowerRequest command = new drive.SetDrivePowerRequest();
                // The Y axes are passed through unscaled, so LeftY 0.5 with RightY -0.5 turns the
                // robot on the spot.
                command.LeftWheelPower = sticks.Body.LeftY;
                command.RightWheelPower = sticks.Body.RightY;
                _drivePort.SetDrivePower(command);
            }
        }

        private void ButtonHandler(xg.ButtonsChanged msg)
        {
            // Only a press enables the motors; releasing A leaves the flag true.
            if (msg.Body.A == true)
                _state.MotorEnabled = true;
        }

        void BumperHandler(contact.Update b)
        {
            // Release notifications are ignored, so releasing the bumper does not restart the
            // drive.
            if (b.Body.Pressed == true)
            {
                LogInfo("Pressed!");
                drive.SetDrivePowerRequest cmd = new drive.SetDrivePowerRequest();
                cmd.LeftWheelPower = 0;
                cmd.RightWheelPower = 0;
                _drivePort.SetDrivePower(cmd);
            }
        }

        /// <summary>
        /// Get Handler
        /// </summary>
        /// <param name="get"></param>
        /// <returns></returns>
        [ServiceHandler(ServiceHandlerBehavior.Concurrent)]
        public virtual IEnumerator<ITask> GetHandler(Get get)
        {
            // Posts the live state object rather than a copy.
            get.ResponsePort.Post(_state);
            yield break;
        }
    }
}
