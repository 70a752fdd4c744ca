// Stand-in for the keyboard-input library: the key calls the client makes, sent through user32.
using System;
using System.Runtime.InteropServices;

namespace WindowsInput
{
    /// <summary>
    /// Windows virtual-key codes of the keys the client sends.
    /// </summary>
    public enum VirtualKeyCode : ushort
    {
        SHIFT = 0x10,
        CONTROL = 0x11,
        RIGHT = 0x27,
        LWIN = 0x5B,
        F21 = 0x84,
    }

    public static class InputSimulator
    {
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const uint KEYEVENTF_KEYUP = 0x0002;

        public static void SimulateKeyDown(VirtualKeyCode keyCode)
        {
            // The stub sends keys through keybd_event, whereas the library itself uses SendInput.
            keybd_event((byte)keyCode, 0, Flags(keyCode), UIntPtr.Zero);
        }

        public static void SimulateKeyUp(VirtualKeyCode keyCode)
        {
            keybd_event((byte)keyCode, 0, Flags(keyCode) | KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        public static void SimulateKeyPress(VirtualKeyCode keyCode)
        {
            SimulateKeyDown(keyCode);
            SimulateKeyUp(keyCode);
        }

        private static uint Flags(VirtualKeyCode keyCode)
        {
            return keyCode == VirtualKeyCode.LWIN || keyCode == VirtualKeyCode.RIGHT ? KEYEVENTF_EXTENDEDKEY : 0;
        }

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte virtualKey, byte scanCode, uint flags, UIntPtr extraInfo);
    }
}
