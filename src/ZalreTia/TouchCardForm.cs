using System;
using System.Windows.Forms;

namespace ZalreTia
{
    /// <summary>
    /// The card window shown after the server answers a card query: the card's index, credit and
    /// time, and the PC's time left. 사용 spends the card on this PC, 시작 starts using the PC.
    /// </summary>
    public partial class TouchCardForm : Form
    {
        private readonly TimerForm timerForm;
        private WebSocketManager webSocketManager;

        public string CardID { get; set; } = "";
        public int CardIndex { get; set; } = -1;
        public bool IsMaster { get; set; } = false;

        public TouchCardForm(TimerForm timerForm, WebSocketManager webSocketManager)
        {
            this.timerForm = timerForm;
            this.webSocketManager = webSocketManager;
            InitializeComponent();
        }

        public void SetWebSocketManager(WebSocketManager webSocketManager)
        {
            this.webSocketManager = webSocketManager;
        }

        public void SetMachineNumber(int machineNumber)
        {
            labelMachineNumber.Text = machineNumber.ToString();
        }

        public void SetTime(string time)
        {
            labelTime.Text = time;
        }

        public void SetCardInfo(int index, string cardID, int credit, int time)
        {
            CardIndex = index;
            CardID = cardID;
            labelCardIndex.Text = index.ToString();
            UpdateCardInfo(credit, time);
        }

        /// <summary>
        /// Shows the card's credit in 원 and its time, given in seconds, as HH:MM:SS.
        /// </summary>
        public void UpdateCardInfo(int credit, int time)
        {
            labelCredit.Text = $"{credit:N0}원";
            var timespan = TimeSpan.FromSeconds(time);
            labelCardTime.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
        }

        void buttonUse_Click(object sender, EventArgs e)
        {
            webSocketManager?.SendTouchCard(CardID, (int)(timerForm.RemainingTimeTicks / TimeSpan.TicksPerSecond));
        }

        void buttonStart_Click(object sender, EventArgs e)
        {
            timerForm.UseMachine = true;
            Hide();
        }

        void buttonClose_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
