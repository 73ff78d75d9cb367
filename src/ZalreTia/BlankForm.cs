using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// The black screen that covers the PC while no time is being used.
    /// TimerForm cancels a user's close of it.
    /// </summary>
    public partial class BlankForm : Form
    {
        public BlankForm()
        {
            InitializeComponent();
            Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
