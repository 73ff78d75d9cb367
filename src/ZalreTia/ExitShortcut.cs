using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalreTia
{
    public static class ExitShortcut
    {
        /// <summary>
        /// The text shown for a shortcut, modifiers first, e.g. "Ctrl + Alt + F4".
        /// </summary>
        public static string Format(Keys shortcut)
        {
            var parts = new List<string>();
            if ((shortcut & Keys.Control) != 0) parts.Add("Ctrl");
            if ((shortcut & Keys.Shift) != 0) parts.Add("Shift");
            if ((shortcut & Keys.Alt) != 0) parts.Add("Alt");
            parts.Add((shortcut & Keys.KeyCode).ToString());
            return string.Join(" + ", parts);
        }
    }
}
