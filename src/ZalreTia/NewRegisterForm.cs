using System;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// Changes the shop ID and machine number that this PC logs in with.
    /// </summary>
    public partial class NewRegisterForm : Form
    {
        private readonly TimerForm timerForm;

        public NewRegisterForm(TimerForm timerForm)
        {
            this.timerForm = timerForm;
            InitializeComponent();

            textBoxShopID.Text = RegistryManager.Instance.GetString("ShopID", "");
            var machineNumber = RegistryManager.Instance.GetInt("MachineNumber", 0);
            // A missing or zero machine number shows an empty box rather than "0", so OK fails
            // until a number is typed.
            textBoxMachineNumber.Text = machineNumber > 0 ? machineNumber.ToString() : "";
        }

        void buttonOK_Click(object sender, EventArgs e)
        {
            var shopID = textBoxShopID.Text;
            if (shopID == "")
            {
                MessageBox.Show("매장 아이디를 입력하세요.");
                return;
            }
            // The same rule as LoadSettings: a whole number above 0.
            if (!int.TryParse(textBoxMachineNumber.Text, out var machineNumber) || machineNumber <= 0)
            {
                MessageBox.Show("기계 번호는 1 이상의 숫자여야 합니다.");
                return;
            }

            // Both values are written before TimerForm is told of the change, so anything it reads
            // from the registry already holds them.
            RegistryManager.Instance.SetString("ShopID", shopID);
            RegistryManager.Instance.SetInt("MachineNumber", machineNumber);
            timerForm.ChangeShopInfo();

            // Set only after both checks pass. Setting it closes the dialog, because buttonOK has
            // no DialogResult of its own.
            DialogResult = DialogResult.OK;
        }
    }
}
