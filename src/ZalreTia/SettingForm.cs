/*
 * Shows the registered shop ID and machine number, the RF reader COM port, the process-ending
 * mode, the close shortcut and a password change, and can end the whole program. The constructor
 * reads each setting from the registry through Singleton<RegistryManager>. Each handler writes a
 * change back under the same key and pushes it to the shared TimerForm, TokSerialRF or
 * WebSocketManager it was given. DialogResult becomes OK only when the shop ID or machine number
 * actually changes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UniLib;

namespace ZalreTia
{
    public partial class SettingForm : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                // ORs one extended-style bit into the base parameters, so every other style the
                // base form sets is kept.
                createParams.ExStyle |= 0x080;
                return createParams;
            }
        }

        private TimerForm timerForm;
        private WebSocketManager webSocketManager;        
        private TokSerialRF serialRF;

        private TimerForm.__KillMode _killMode;
        private string _shopID;
        private int _machineNumber;
        private string _rfComPort;

        public SettingForm(TimerForm timerForm, WebSocketManager webSocketManager, TokSerialRF serialRF)
        {
            this.timerForm = timerForm;
            this.webSocketManager = webSocketManager;            
            this.serialRF = serialRF;

            InitializeComponent();
            DoubleBuffered = true;

            // Each new shortcut goes to the timer form at once, is shown as text, and is saved as
            // its int value so the next start restores it.
            textBoxCloseShortcut.Text = ExitShortcut.Format(timerForm.CloseShortcut);
            textBoxCloseShortcut.ShortcutChanged += (shortcut) =>
            {
                timerForm.CloseShortcut = shortcut;                
                textBoxCloseShortcut.Text = ExitShortcut.Format(shortcut);
                Singleton<RegistryManager>.Instance.SetInt("CloseShortcut", (int)shortcut);
            };

            // Defaults when a key is absent are an empty shop ID, machine number 0, COM1 and kill
            // mode 0.
            _shopID = Singleton<RegistryManager>.Instance.GetString("ShopID", "");
            _machineNumber = Singleton<RegistryManager>.Instance.GetInt("MachineNumber", 0);
            _rfComPort = Singleton<RegistryManager>.Instance.GetString("RF-COMPort", "COM1");
            _killMode = (TimerForm.__KillMode)Singleton<RegistryManager>.Instance.GetInt("KillMode", 0);

            // COM 포트 목록
            var comports = System.IO.Ports.SerialPort.GetPortNames()
                .OrderBy(p => int.Parse(System.Text.RegularExpressions.Regex.Match(p, @"\d+").Value))
                .ToArray();

            
            textBoxShopID.Text = _shopID;
            // A machine number of 0 or less counts as unregistered and is shown blank.
            if (_machineNumber > 0)
            {
                textBoxMachineNumber.Text = _machineNumber.ToString();
            }
            else
            {
                textBoxMachineNumber.Text = "";
            }
            // Ports are listed by the first number in their names, so COM2 comes before COM10
            // rather than after it as plain text order would give.
            comboBoxRFComPort.Items.AddRange(comports);
            comboBoxRFComPort.SelectedItem = _rfComPort;

            // Any stored mode other than Killer, including 0, shows the close option checked.
            switch (_killMode)
            {
                case TimerForm.__KillMode.Killer:
                    checkBoxProcessClose.Checked = false;
                    checkBoxProcessKill.Checked = true;                    
                    break;

                default:
                    checkBoxProcessClose.Checked = true;
                    checkBoxProcessKill.Checked = false;                    
                    break;
            }
        }

        /// <summary>
        /// Replaces the manager that the shop-info and quit handlers use later.
        /// </summary>
        public void SetWebSocketManager(WebSocketManager webSocketManager)
        {
            this.webSocketManager = webSocketManager;
        }


        private void buttonChangeShopInfo_Click(object sender, EventArgs e)
        {
            using (var registerForm = new NewRegisterForm(timerForm))
            {
                registerForm.Owner = this;

                if (registerForm.ShowDialog() == DialogResult.OK)
                {
                    // The register dialog saves its result in the registry, so the new values are
                    // read back from there and not from the dialog.
                    string newShopID = Singleton<RegistryManager>.Instance.GetString("ShopID", "");
                    int newMachineNumber = Singleton<RegistryManager>.Instance.GetInt("MachineNumber", 0);

                    // Reconnecting and returning OK happen only on a real change; confirming the
                    // same ID and number leaves the connection alone.
                    if (_shopID != newShopID || _machineNumber != newMachineNumber)
                    {
                        _shopID = newShopID;
                        _machineNumber = newMachineNumber;

                        textBoxShopID.Text = _shopID;
                        if (_machineNumber > 0)
                        {
                            textBoxMachineNumber.Text = _machineNumber.ToString();
                        }
                        else
                        {
                            textBoxMachineNumber.Text = "";
                        }

                        if (webSocketManager != null)
                        {
                            webSocketManager.Disconnect(true);   
                        }
                        
                        // Setting DialogResult on a form shown modally closes it and hands OK to
                        // its caller.
                        DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        private void buttonChangeRFComPort_Click(object sender, EventArgs e)
        {
            string newComPort = comboBoxRFComPort.SelectedItem as string;
            // Nothing is selected when the saved port is not among the ports found.
            if (newComPort != null && _rfComPort != newComPort)
            {
                _rfComPort = newComPort;

                comboBoxRFComPort.SelectedItem = _rfComPort;
                Singleton<RegistryManager>.Instance.SetString("RF-COMPort", _rfComPort);

                // The port is closed before ComPort changes and then reopened, so the reader
                // switches to the new port without a restart.
                serialRF.CloseSerialPort();
                serialRF.ComPort = _rfComPort;
                serialRF.OpenSerialPort();

                MessageBox.Show("RF 리더기 포트가 변경되었습니다.");
            }
        }

        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            // Allows from 4 to 20 characters, the upper limit set by MaxLength.
            if (textBoxPassword.Text.Length < 4)
            {
                MessageBox.Show("비밀번호는 4자리 이상이어야 합니다.");
                return;
            }

            if (textBoxPassword.Text != textBoxRePassword.Text)
            {
                MessageBox.Show("입력한 두 비밀번호가 일치하지 않습니다.");
                return;
            }

            // Only the hash is stored, so the admin check has to hash its input the same way
            // before it compares.
            Singleton<RegistryManager>.Instance.SetString("AdminPassword", AdminAuthForm.HashPassword(textBoxPassword.Text));
            MessageBox.Show("비밀번호가 변경되었습니다.");
        }

        private void checkBoxProcessClose_Click(object sender, EventArgs e)
        {
            timerForm.KillMode = TimerForm.__KillMode.Closer;
            Singleton<RegistryManager>.Instance.SetInt("KillMode", (int)timerForm.KillMode);

            // The two boxes behave like a radio pair: forcing both states after the click stops a
            // second click on the checked box from unchecking it.
            checkBoxProcessClose.Checked = true;
            checkBoxProcessKill.Checked = false;
        }

        private void checkBoxProcessKill_Click(object sender, EventArgs e)
        {
            timerForm.KillMode = TimerForm.__KillMode.Killer;
            Singleton<RegistryManager>.Instance.SetInt("KillMode", (int)timerForm.KillMode);

            checkBoxProcessClose.Checked = false;
            checkBoxProcessKill.Checked = true;
        }

        private void buttonQuitApp_Click(object sender, EventArgs e)
        {
            serialRF?.Dispose();
            webSocketManager?.Disconnect(false);
            // Ends the process at once instead of returning through Application.Run, so the RF
            // port is disposed and the socket disconnected first.
            Environment.Exit(0);
        }
    }    
}
