namespace ZalreTia
{
    partial class NewRegisterForm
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
            this.labelShopID = new System.Windows.Forms.Label();
            this.textBoxShopID = new System.Windows.Forms.TextBox();
            this.labelMachineNumber = new System.Windows.Forms.Label();
            this.textBoxMachineNumber = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelShopID
            // 
            this.labelShopID.Location = new System.Drawing.Point(12, 15);
            this.labelShopID.Name = "labelShopID";
            this.labelShopID.Size = new System.Drawing.Size(100, 24);
            this.labelShopID.Text = "매장 아이디";
            this.labelShopID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxShopID
            // 
            this.textBoxShopID.Location = new System.Drawing.Point(120, 15);
            this.textBoxShopID.MaxLength = 20;
            this.textBoxShopID.Name = "textBoxShopID";
            this.textBoxShopID.Size = new System.Drawing.Size(180, 24);
            this.textBoxShopID.TabIndex = 0;
            // 
            // labelMachineNumber
            // 
            this.labelMachineNumber.Location = new System.Drawing.Point(12, 50);
            this.labelMachineNumber.Name = "labelMachineNumber";
            this.labelMachineNumber.Size = new System.Drawing.Size(100, 24);
            this.labelMachineNumber.Text = "기계 번호";
            this.labelMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxMachineNumber
            // 
            this.textBoxMachineNumber.Location = new System.Drawing.Point(120, 50);
            this.textBoxMachineNumber.MaxLength = 9;
            this.textBoxMachineNumber.Name = "textBoxMachineNumber";
            this.textBoxMachineNumber.Size = new System.Drawing.Size(180, 24);
            this.textBoxMachineNumber.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(120, 90);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(85, 32);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "확인";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(215, 90);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 32);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "취소";
            // 
            // NewRegisterForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(315, 135);
            this.Controls.Add(this.labelShopID);
            this.Controls.Add(this.textBoxShopID);
            this.Controls.Add(this.labelMachineNumber);
            this.Controls.Add(this.textBoxMachineNumber);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRegisterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "등록 정보 변경";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelShopID;
        private System.Windows.Forms.TextBox textBoxShopID;
        private System.Windows.Forms.Label labelMachineNumber;
        private System.Windows.Forms.TextBox textBoxMachineNumber;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
