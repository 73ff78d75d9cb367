using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// Closes the programs the user has open by bringing each main window to the front and
    /// pressing the close shortcut.
    /// </summary>
    public class ProcessCloser
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte virtualKey, byte scanCode, uint flags, UIntPtr extraInfo);

        public void CloseAllCurrentUserProcesses(Keys shortcut)
        {
            var modifiers = new List<Keys>();
            if ((shortcut & Keys.Shift) != 0) modifiers.Add(Keys.ShiftKey);
            if ((shortcut & Keys.Control) != 0) modifiers.Add(Keys.ControlKey);
            if ((shortcut & Keys.Alt) != 0) modifiers.Add(Keys.Menu);
            var key = (byte)(shortcut & Keys.KeyCode);

            foreach (var process in FindUserWindowProcesses())
            {
                SetForegroundWindow(process.MainWindowHandle);
                foreach (var modifier in modifiers)
                    keybd_event((byte)modifier, 0, 0, UIntPtr.Zero);
                keybd_event(key, 0, 0, UIntPtr.Zero);
                keybd_event(key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                for (int i = modifiers.Count - 1; i >= 0; i--)
                    keybd_event((byte)modifiers[i], 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            }
        }

        /// <summary>
        /// The programs the user has open: processes of this session with a main window, other
        /// than this one and the shell (explorer).
        /// </summary>
        internal static List<Process> FindUserWindowProcesses()
        {
            var current = Process.GetCurrentProcess();
            var targets = new List<Process>();
            foreach (var process in Process.GetProcesses())
            {
                try
                {
                    if (process.Id != current.Id
                        && process.SessionId == current.SessionId
                        && process.MainWindowHandle != IntPtr.Zero
                        && !string.Equals(process.ProcessName, "explorer", StringComparison.OrdinalIgnoreCase))
                        targets.Add(process);
                }
                catch (Exception)
                {
                    // exited meanwhile or not ours to query
                }
            }
            return targets;
        }
    }
}
