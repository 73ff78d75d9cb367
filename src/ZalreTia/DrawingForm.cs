using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// A transparent layer over the blank screen that owns the touch-card and settings windows
    /// and the admin prompt, so that they stay above the blank screen.
    /// TimerForm cancels a user's close of it.
    /// </summary>
    public partial class DrawingForm : Form
    {
        public DrawingForm()
        {
            InitializeComponent();
            Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
