namespace ZalreTia
{
    partial class TouchCardForm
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
            this.labelCaptionMachineNumber = new System.Windows.Forms.Label();
            this.labelMachineNumber = new System.Windows.Forms.Label();
            this.labelCaptionCardIndex = new System.Windows.Forms.Label();
            this.labelCardIndex = new System.Windows.Forms.Label();
            this.labelCaptionCredit = new System.Windows.Forms.Label();
            this.labelCredit = new System.Windows.Forms.Label();
            this.labelCaptionCardTime = new System.Windows.Forms.Label();
            this.labelCardTime = new System.Windows.Forms.Label();
            this.labelCaptionTime = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.buttonUse = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCaptionMachineNumber
            // 
            this.labelCaptionMachineNumber.Location = new System.Drawing.Point(12, 15);
            this.labelCaptionMachineNumber.Name = "labelCaptionMachineNumber";
            this.labelCaptionMachineNumber.Size = new System.Drawing.Size(120, 30);
            this.labelCaptionMachineNumber.Text = "기계 번호";
            this.labelCaptionMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelMachineNumber
            // 
            this.labelMachineNumber.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelMachineNumber.Location = new System.Drawing.Point(140, 15);
            this.labelMachineNumber.Name = "labelMachineNumber";
            this.labelMachineNumber.Size = new System.Drawing.Size(200, 30);
            this.labelMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCaptionCardIndex
            // 
            this.labelCaptionCardIndex.Location = new System.Drawing.Point(12, 55);
            this.labelCaptionCardIndex.Name = "labelCaptionCardIndex";
            this.labelCaptionCardIndex.Size = new System.Drawing.Size(120, 30);
            this.labelCaptionCardIndex.Text = "카드 번호";
            this.labelCaptionCardIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCardIndex
            // 
            this.labelCardIndex.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCardIndex.Location = new System.Drawing.Point(140, 55);
            this.labelCardIndex.Name = "labelCardIndex";
            this.labelCardIndex.Size = new System.Drawing.Size(200, 30);
            this.labelCardIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCaptionCredit
            // 
            this.labelCaptionCredit.Location = new System.Drawing.Point(12, 95);
            this.labelCaptionCredit.Name = "labelCaptionCredit";
            this.labelCaptionCredit.Size = new System.Drawing.Size(120, 30);
            this.labelCaptionCredit.Text = "잔액";
            this.labelCaptionCredit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCredit
            // 
            this.labelCredit.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCredit.Location = new System.Drawing.Point(140, 95);
            this.labelCredit.Name = "labelCredit";
            this.labelCredit.Size = new System.Drawing.Size(200, 30);
            this.labelCredit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCaptionCardTime
            // 
            this.labelCaptionCardTime.Location = new System.Drawing.Point(12, 135);
            this.labelCaptionCardTime.Name = "labelCaptionCardTime";
            this.labelCaptionCardTime.Size = new System.Drawing.Size(120, 30);
            this.labelCaptionCardTime.Text = "카드 시간";
            this.labelCaptionCardTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCardTime
            // 
            this.labelCardTime.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelCardTime.Location = new System.Drawing.Point(140, 135);
            this.labelCardTime.Name = "labelCardTime";
            this.labelCardTime.Size = new System.Drawing.Size(200, 30);
            this.labelCardTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCaptionTime
            // 
            this.labelCaptionTime.Location = new System.Drawing.Point(12, 175);
            this.labelCaptionTime.Name = "labelCaptionTime";
            this.labelCaptionTime.Size = new System.Drawing.Size(120, 30);
            this.labelCaptionTime.Text = "남은 시간";
            this.labelCaptionTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTime
            // 
            this.labelTime.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labelTime.Location = new System.Drawing.Point(140, 175);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(200, 30);
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonUse
            // 
            this.buttonUse.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonUse.Location = new System.Drawing.Point(12, 220);
            this.buttonUse.Name = "buttonUse";
            this.buttonUse.Size = new System.Drawing.Size(104, 48);
            this.buttonUse.TabIndex = 0;
            this.buttonUse.Text = "사용";
            this.buttonUse.Click += new System.EventHandler(this.buttonUse_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonStart.Location = new System.Drawing.Point(124, 220);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(104, 48);
            this.buttonStart.TabIndex = 1;
            this.buttonStart.Text = "시작";
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonClose.Location = new System.Drawing.Point(236, 220);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(104, 48);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "닫기";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // TouchCardForm
            // 
            this.BackColor = System.Drawing.Color.LightCyan;
            this.ClientSize = new System.Drawing.Size(350, 300);
            this.ControlBox = false;
            this.Controls.Add(this.labelCaptionMachineNumber);
            this.Controls.Add(this.labelMachineNumber);
            this.Controls.Add(this.labelCaptionCardIndex);
            this.Controls.Add(this.labelCardIndex);
            this.Controls.Add(this.labelCaptionCredit);
            this.Controls.Add(this.labelCredit);
            this.Controls.Add(this.labelCaptionCardTime);
            this.Controls.Add(this.labelCardTime);
            this.Controls.Add(this.labelCaptionTime);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.buttonUse);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonClose);
            this.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TouchCardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "카드";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelCaptionMachineNumber;
        private System.Windows.Forms.Label labelMachineNumber;
        private System.Windows.Forms.Label labelCaptionCardIndex;
        private System.Windows.Forms.Label labelCardIndex;
        private System.Windows.Forms.Label labelCaptionCredit;
        private System.Windows.Forms.Label labelCredit;
        private System.Windows.Forms.Label labelCaptionCardTime;
        private System.Windows.Forms.Label labelCardTime;
        private System.Windows.Forms.Label labelCaptionTime;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Button buttonUse;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonClose;
    }
}
