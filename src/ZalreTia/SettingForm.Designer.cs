namespace ZalreTia
{
    partial class SettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxShopID = new System.Windows.Forms.TextBox();
            this.labelMachineNumber = new System.Windows.Forms.Label();
            this.textBoxMachineNumber = new System.Windows.Forms.TextBox();
            this.buttonChangeShopInfo = new System.Windows.Forms.Button();
            this.labelComPort = new System.Windows.Forms.Label();
            this.comboBoxRFComPort = new System.Windows.Forms.ComboBox();
            this.buttonChangeRFComPort = new System.Windows.Forms.Button();
            this.buttonChangePassword = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxRePassword = new System.Windows.Forms.TextBox();
            this.checkBoxProcessClose = new System.Windows.Forms.CheckBox();
            this.checkBoxProcessKill = new System.Windows.Forms.CheckBox();
            this.buttonQuitApp = new System.Windows.Forms.Button();
            this.textBoxCloseShortcut = new ShortcutTextBox();
            this.labelCloseShortcut = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label1.Location = new System.Drawing.Point(10, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(192, 35);
            this.label1.TabIndex = 6;
            this.label1.Text = "매장 아이디";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxShopID
            // 
            this.textBoxShopID.BackColor = System.Drawing.Color.White;
            this.textBoxShopID.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.textBoxShopID.Location = new System.Drawing.Point(216, 8);
            this.textBoxShopID.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxShopID.MaxLength = 20;
            this.textBoxShopID.Name = "textBoxShopID";
            this.textBoxShopID.ReadOnly = true;
            this.textBoxShopID.Size = new System.Drawing.Size(267, 38);
            this.textBoxShopID.TabIndex = 1;
            this.textBoxShopID.TabStop = false;
            // 
            // labelMachineNumber
            // 
            this.labelMachineNumber.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelMachineNumber.Location = new System.Drawing.Point(10, 50);
            this.labelMachineNumber.Margin = new System.Windows.Forms.Padding(0);
            this.labelMachineNumber.Name = "labelMachineNumber";
            this.labelMachineNumber.Size = new System.Drawing.Size(192, 35);
            this.labelMachineNumber.TabIndex = 9;
            this.labelMachineNumber.Text = "기계 번호";
            this.labelMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxMachineNumber
            // 
            this.textBoxMachineNumber.BackColor = System.Drawing.Color.White;
            this.textBoxMachineNumber.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.textBoxMachineNumber.Location = new System.Drawing.Point(216, 50);
            this.textBoxMachineNumber.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxMachineNumber.MaxLength = 20;
            this.textBoxMachineNumber.Name = "textBoxMachineNumber";
            this.textBoxMachineNumber.ReadOnly = true;
            this.textBoxMachineNumber.Size = new System.Drawing.Size(267, 38);
            this.textBoxMachineNumber.TabIndex = 2;
            this.textBoxMachineNumber.TabStop = false;
            // 
            // buttonChangeShopInfo
            // 
            this.buttonChangeShopInfo.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonChangeShopInfo.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonChangeShopInfo.ForeColor = System.Drawing.Color.White;
            this.buttonChangeShopInfo.Location = new System.Drawing.Point(216, 92);
            this.buttonChangeShopInfo.Margin = new System.Windows.Forms.Padding(0);
            this.buttonChangeShopInfo.Name = "buttonChangeShopInfo";
            this.buttonChangeShopInfo.Size = new System.Drawing.Size(266, 60);
            this.buttonChangeShopInfo.TabIndex = 1;
            this.buttonChangeShopInfo.Text = "등록 정보 변경";
            this.buttonChangeShopInfo.UseVisualStyleBackColor = false;
            this.buttonChangeShopInfo.Click += new System.EventHandler(this.buttonChangeShopInfo_Click);
            // 
            // labelComPort
            // 
            this.labelComPort.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelComPort.Location = new System.Drawing.Point(10, 175);
            this.labelComPort.Margin = new System.Windows.Forms.Padding(0);
            this.labelComPort.Name = "labelComPort";
            this.labelComPort.Size = new System.Drawing.Size(192, 35);
            this.labelComPort.TabIndex = 11;
            this.labelComPort.Text = "RF COM 포트";
            this.labelComPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxRFComPort
            // 
            this.comboBoxRFComPort.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.comboBoxRFComPort.FormattingEnabled = true;
            this.comboBoxRFComPort.Location = new System.Drawing.Point(216, 175);
            this.comboBoxRFComPort.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxRFComPort.Name = "comboBoxRFComPort";
            this.comboBoxRFComPort.Size = new System.Drawing.Size(267, 35);
            this.comboBoxRFComPort.TabIndex = 1;
            // 
            // buttonChangeRFComPort
            // 
            this.buttonChangeRFComPort.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonChangeRFComPort.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonChangeRFComPort.ForeColor = System.Drawing.Color.White;
            this.buttonChangeRFComPort.Location = new System.Drawing.Point(216, 217);
            this.buttonChangeRFComPort.Margin = new System.Windows.Forms.Padding(0);
            this.buttonChangeRFComPort.Name = "buttonChangeRFComPort";
            this.buttonChangeRFComPort.Size = new System.Drawing.Size(266, 60);
            this.buttonChangeRFComPort.TabIndex = 2;
            this.buttonChangeRFComPort.Text = "COM 포트 변경";
            this.buttonChangeRFComPort.UseVisualStyleBackColor = false;
            this.buttonChangeRFComPort.Click += new System.EventHandler(this.buttonChangeRFComPort_Click);
            // 
            // buttonChangePassword
            // 
            this.buttonChangePassword.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonChangePassword.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonChangePassword.ForeColor = System.Drawing.Color.White;
            this.buttonChangePassword.Location = new System.Drawing.Point(216, 486);
            this.buttonChangePassword.Margin = new System.Windows.Forms.Padding(0);
            this.buttonChangePassword.Name = "buttonChangePassword";
            this.buttonChangePassword.Size = new System.Drawing.Size(266, 60);
            this.buttonChangePassword.TabIndex = 14;
            this.buttonChangePassword.Text = "비밀번호 변경";
            this.buttonChangePassword.UseVisualStyleBackColor = false;
            this.buttonChangePassword.Click += new System.EventHandler(this.buttonChangePassword_Click);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.textBoxPassword.Location = new System.Drawing.Point(216, 394);
            this.textBoxPassword.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxPassword.MaxLength = 20;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(267, 38);
            this.textBoxPassword.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label2.Location = new System.Drawing.Point(10, 394);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(192, 35);
            this.label2.TabIndex = 15;
            this.label2.Text = "새 비밀번호";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRePassword
            // 
            this.textBoxRePassword.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.textBoxRePassword.Location = new System.Drawing.Point(216, 440);
            this.textBoxRePassword.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxRePassword.MaxLength = 20;
            this.textBoxRePassword.Name = "textBoxRePassword";
            this.textBoxRePassword.PasswordChar = '*';
            this.textBoxRePassword.Size = new System.Drawing.Size(267, 38);
            this.textBoxRePassword.TabIndex = 4;
            // 
            // checkBoxProcessClose
            // 
            this.checkBoxProcessClose.AutoSize = true;
            this.checkBoxProcessClose.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.checkBoxProcessClose.Location = new System.Drawing.Point(16, 292);
            this.checkBoxProcessClose.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxProcessClose.Name = "checkBoxProcessClose";
            this.checkBoxProcessClose.Size = new System.Drawing.Size(184, 31);
            this.checkBoxProcessClose.TabIndex = 16;
            this.checkBoxProcessClose.Text = "단축키 종료";
            this.checkBoxProcessClose.UseVisualStyleBackColor = true;
            this.checkBoxProcessClose.Click += new System.EventHandler(this.checkBoxProcessClose_Click);
            // 
            // checkBoxProcessKill
            // 
            this.checkBoxProcessKill.AutoSize = true;
            this.checkBoxProcessKill.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.checkBoxProcessKill.Location = new System.Drawing.Point(282, 292);
            this.checkBoxProcessKill.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxProcessKill.Name = "checkBoxProcessKill";
            this.checkBoxProcessKill.Size = new System.Drawing.Size(212, 31);
            this.checkBoxProcessKill.TabIndex = 17;
            this.checkBoxProcessKill.Text = "프로세스 종료";
            this.checkBoxProcessKill.UseVisualStyleBackColor = true;
            this.checkBoxProcessKill.Click += new System.EventHandler(this.checkBoxProcessKill_Click);
            // 
            // buttonQuitApp
            // 
            this.buttonQuitApp.BackColor = System.Drawing.Color.Maroon;
            this.buttonQuitApp.Font = new System.Drawing.Font("굴림", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonQuitApp.ForeColor = System.Drawing.Color.White;
            this.buttonQuitApp.Location = new System.Drawing.Point(120, 560);
            this.buttonQuitApp.Margin = new System.Windows.Forms.Padding(0);
            this.buttonQuitApp.Name = "buttonQuitApp";
            this.buttonQuitApp.Size = new System.Drawing.Size(256, 60);
            this.buttonQuitApp.TabIndex = 18;
            this.buttonQuitApp.Text = "타이머 종료";
            this.buttonQuitApp.UseVisualStyleBackColor = false;
            this.buttonQuitApp.Click += new System.EventHandler(this.buttonQuitApp_Click);
            // 
            // textBoxCloseShortcut
            // 
            this.textBoxCloseShortcut.Font = this.textBoxPassword.Font;
            this.textBoxCloseShortcut.Location = new System.Drawing.Point(216, 338);
            this.textBoxCloseShortcut.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCloseShortcut.Name = "textBoxCloseShortcut";
            this.textBoxCloseShortcut.ReadOnly = true;
            this.textBoxCloseShortcut.ShortcutsEnabled = false;
            this.textBoxCloseShortcut.Size = new System.Drawing.Size(267, 38);
            this.textBoxCloseShortcut.TabIndex = 2;
            // 
            // labelCloseShortcut
            // 
            this.labelCloseShortcut.Font = this.labelComPort.Font;
            this.labelCloseShortcut.Location = new System.Drawing.Point(10, 338);
            this.labelCloseShortcut.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCloseShortcut.Name = "labelCloseShortcut";
            this.labelCloseShortcut.Size = new System.Drawing.Size(192, 37);
            this.labelCloseShortcut.TabIndex = 0;
            this.labelCloseShortcut.Text = "종료 키";
            this.labelCloseShortcut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.LightCyan;
            this.ClientSize = new System.Drawing.Size(494, 632);
            this.Controls.Add(this.labelCloseShortcut);
            this.Controls.Add(this.textBoxCloseShortcut);
            this.Controls.Add(this.buttonQuitApp);
            this.Controls.Add(this.checkBoxProcessKill);
            this.Controls.Add(this.checkBoxProcessClose);
            this.Controls.Add(this.textBoxRePassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonChangePassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonChangeRFComPort);
            this.Controls.Add(this.comboBoxRFComPort);
            this.Controls.Add(this.labelComPort);
            this.Controls.Add(this.buttonChangeShopInfo);
            this.Controls.Add(this.labelMachineNumber);
            this.Controls.Add(this.textBoxMachineNumber);
            this.Controls.Add(this.textBoxShopID);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "설정";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ShortcutTextBox textBoxCloseShortcut;
        private System.Windows.Forms.Label labelCloseShortcut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxShopID;
        private System.Windows.Forms.Label labelMachineNumber;
        private System.Windows.Forms.TextBox textBoxMachineNumber;
        private System.Windows.Forms.Button buttonChangeShopInfo;
        private System.Windows.Forms.Label labelComPort;
        private System.Windows.Forms.ComboBox comboBoxRFComPort;
        private System.Windows.Forms.Button buttonChangeRFComPort;
        private System.Windows.Forms.Button buttonChangePassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxRePassword;
        private System.Windows.Forms.CheckBox checkBoxProcessClose;
        private System.Windows.Forms.CheckBox checkBoxProcessKill;
        private System.Windows.Forms.Button buttonQuitApp;
    }
}
