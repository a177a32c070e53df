// Stand-in for the InControl plug-in (namespace InControl): four gamepads whose controls the host
// sets between frames; ActiveDevice is the first. WasPressed / WasReleased hold for the one frame
// after the change (as Input's GetKeyDown / GetKeyUp, so a press and release between two frames
// shows both): a change is stamped with the number of the frame that runs next.
using System;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        public static readonly ReadOnlyCollection<InputDevice> Devices =
            Array.AsReadOnly(new[] { new InputDevice(), new InputDevice(), new InputDevice(), new InputDevice() });
        public static InputDevice ActiveDevice { get { return Devices[0]; } }

        // The devices exist from the start and the host sets their state, so there is nothing to set up or poll.
        public static void SetupInternal() { }
        public static void UpdateInternal() { }
    }

    public enum InputControlType { LeftStickLeft, LeftStickRight }

    public class InputDevice
    {
        public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(),
            Action3 = new InputControl(), Action4 = new InputControl(),
            LeftBumper = new InputControl(), RightBumper = new InputControl();
        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public readonly InputControl LeftStickLeft, LeftStickRight;

        public InputDevice()
        {
            LeftStickLeft = LeftStick.Left;
            LeftStickRight = LeftStick.Right;
        }

        public InputControl GetControl(InputControlType type)
        {
            return type == InputControlType.LeftStickLeft ? LeftStickLeft : LeftStickRight;
        }
    }

    public class InputControl
    {
        bool pressed;
        int pressFrame = -1, releaseFrame = -1;
        public bool IsPressed { get { return pressed; } }
        public bool WasPressed { get { return pressFrame == Time.frameCount; } }
        public bool WasReleased { get { return releaseFrame == Time.frameCount; } }
        public static implicit operator bool(InputControl control) { return control.IsPressed; }

        // The host's setter.
        public virtual void SetPressed(bool value) { Change(value); }
        internal void Change(bool value)
        {
            if (value == pressed) return;
            pressed = value;
            if (value) pressFrame = Time.frameCount + 1;
            else releaseFrame = Time.frameCount + 1;
        }
    }

    // The left stick's horizontal axis, X from -1 (left) to 1 (right). Its Left and Right controls
    // are pressed while X points their way; pressing one of them pushes the stick fully that way.
    public class TwoAxisInputControl
    {
        public readonly InputControl Left, Right;
        int releasedFrame = -1;
        public float X { get; private set; }
        public bool WasReleased { get { return releasedFrame == Time.frameCount; } }

        public TwoAxisInputControl()
        {
            Left = new Direction(this, -1);
            Right = new Direction(this, 1);
        }

        // The host's setter.
        public void SetX(float x)
        {
            if (X != 0 && x == 0) releasedFrame = Time.frameCount + 1;
            X = x;
            Left.Change(x < 0);
            Right.Change(x > 0);
        }

        class Direction : InputControl
        {
            readonly TwoAxisInputControl stick;
            readonly float x;
            public Direction(TwoAxisInputControl stick, float x) { this.stick = stick; this.x = x; }
            public override void SetPressed(bool value)
            {
                if (value) stick.SetX(x);
                else if (IsPressed) stick.SetX(0);
            }
        }
    }
}
