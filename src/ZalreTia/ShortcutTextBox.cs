using System;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// A text box that takes the key combination pressed in it instead of text.
    /// </summary>
    public class ShortcutTextBox : TextBox
    {
        public event Action<Keys> ShortcutChanged;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = true;
            e.SuppressKeyPress = true;
            // A modifier pressed alone is no shortcut yet.
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                case Keys.ControlKey:
                case Keys.Menu:
                    return;
            }
            ShortcutChanged?.Invoke(e.KeyData);
        }
    }
}
