using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// The administrator's password prompt; TimerForm checks Password against AdminPassword.
    /// </summary>
    public partial class AdminAuthForm : Form
    {
        public string Password => textBoxPassword.Text;

        public AdminAuthForm()
        {
            InitializeComponent();
        }

        const int HashIterations = 100000;

        /// <summary>
        /// The form AdminPassword is stored in: PBKDF2 (HMAC-SHA256) of the password with a random
        /// salt, as "PBKDF2$iterations$salt$hash" with salt and hash in base64.
        /// </summary>
        public static string HashPassword(string password)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return "PBKDF2$" + HashIterations + "$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(Derive(password, salt, HashIterations));
        }

        /// <summary>
        /// Whether password is the one stored. A stored value that is no hash (the default, or a
        /// password stored before they were hashed) is compared as it is.
        /// </summary>
        public static bool IsPassword(string password, string stored)
        {
            var parts = stored.Split('$');
            if (parts.Length != 4 || parts[0] != "PBKDF2")
                return password == stored;
            return Convert.ToBase64String(Derive(password, Convert.FromBase64String(parts[2]), int.Parse(parts[1]))) == parts[3];
        }

        static byte[] Derive(string password, byte[] salt, int iterations)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations, HashAlgorithmName.SHA256))
                return pbkdf2.GetBytes(32);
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
