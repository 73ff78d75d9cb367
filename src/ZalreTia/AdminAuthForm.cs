using System;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// The administrator's password prompt; TimerForm compares Password with AdminPassword.
    /// </summary>
    public partial class AdminAuthForm : Form
    {
        public string Password => textBoxPassword.Text;

        public AdminAuthForm()
        {
            InitializeComponent();
        }

        void AdminAuthForm_VisibleChanged(object sender, EventArgs e)
        {
            // The form is reused, so what was typed last time is cleared each time it opens.
            if (Visible)
            {
                textBoxPassword.Clear();
                textBoxPassword.Focus();
            }
        }
    }
}
