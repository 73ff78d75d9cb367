/*
 * Runs a small, always-on-top countdown window for a metered PC. It keeps the remaining time in
 * 100-ns ticks and saves it to the registry under "Ticks". When time runs out, it shows cover
 * forms and closes or kills the user's processes. Server messages arrive over a WebSocket: the
 * event handlers queue them, and the UI timer tick parses them in small batches. The same tick
 * also polls an RF card reader, counts time down while the machine is in use, and refreshes the
 * labels. A background thread pings the server and rebuilds the connection when asked, while
 * left-click drags snap the window to one of eight screen positions and a quick double press opens
 * an admin password check that leads to the settings form.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using UniLib;

namespace ZalreTia
{
    public partial class TimerForm : Form
    {
        /// <summary>
        /// Chooses how OnTimerExpired ends user programs: Closer goes through ProcessCloser with
        /// the close shortcut, Killer goes through ProcessKiller. The value is read from the
        /// registry key "KillMode" as an int, so the member order is the stored number.
        /// </summary>
        public enum __KillMode
        {
            Closer,
            Killer
        }
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION, after ReleaseCapture, makes Windows treat a
        /// press anywhere as a press on the title bar. That is how the borderless form can still be
        /// dragged.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        /// <summary>
        /// Adds an extended window style bit to whatever the base form requests. Windows reads this
        /// when the handle is created, so changing it later has no effect on an existing window.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80;
                return cp;
            }
        }
        /// <summary>
        /// Starts at 0, so the first timer tick refreshes the status label at once instead of
        /// waiting five seconds.
        /// </summary>
        Int64 lastStatusUpdateTicks = 0;
        public Int64 RemainingTimeTicks => remainingTimeTicks;
        /// <summary>
        /// Remaining credit in 100-ns ticks, as used by TimeSpan. Other code adds to it, subtracts
        /// from it and clamps it at zero, and it is mirrored to the registry as a decimal string.
        /// </summary>
        Int64 remainingTimeTicks = 0;
        bool useMachine = false;
        /// <summary>
        /// Only this setter reports state changes to the server. Internal paths such as OnPCStart,
        /// OnPCStop and the timer tick write the useMachine field directly, so they send nothing.
        /// </summary>
        public bool UseMachine
        {
            get { return useMachine; }
            set
            {
                // Messages go out only on a real change. Seconds are found by integer division, so
                // 905,000,000 ticks (90.5 s) are sent as 90.
                if (useMachine != value)
                {
                    if (value)
                        webSocketManager?.SendPCStart(touchCardForm?.CardID, (int)(remainingTimeTicks / TimeSpan.TicksPerSecond));                    
                    else
                    {                        
                        // Stopping sends the leftover seconds first and then discards them. Any
                        // credit still left is dropped, not kept for later.
                        webSocketManager?.SendPCStop(touchCardForm?.CardID, (int)(remainingTimeTicks / TimeSpan.TicksPerSecond));
                        remainingTimeTicks = 0;                        
                    }
                }
                useMachine = value;
            }
        }        
        /// <summary>
        /// Set when the form object is built. The first elapsed-time calculation in the tick
        /// therefore includes the time since construction.
        /// </summary>
        Int64 lastUpdateTicks = DateTime.Now.Ticks;
        ProcessCloser processCloser;
        ProcessKiller processKiller;
        WebSocketManager webSocketManager = null;
        TokSerialRF serialRF = null;

        string serverURL = "";
        /// <summary>
        /// Bound once in the constructor, so Net_OnError can post the same delegate on every error
        /// instead of making a new one.
        /// </summary>
        private readonly MethodInvoker _errorUpdateHandler;
        /// <summary>
        /// Filled by Net_OnMessageReceived on whatever thread the socket raises events. The timer
        /// tick drains it on the UI thread, at most three per tick.
        /// </summary>
        private readonly ConcurrentQueue<string> _queueMessages = new ConcurrentQueue<string>();
        /// <summary>
        /// Drained by ProcessQueueErrors on the UI thread. If the window handle does not exist yet,
        /// errors wait here until a later error posts a drain.
        /// </summary>
        private readonly ConcurrentQueue<string> _queueErrors = new ConcurrentQueue<string>();
        
        
        Pen _borderPen;
        const int BorderWidth = 3;
        /// <summary>
        /// Assigning a new pen triggers Invalidate, so the form repaints with it.
        /// </summary>
        Pen BorderPen
        {
            get { return _borderPen; }
            set { _borderPen = value; Invalidate(); }
        }

        /// <summary>
        /// Passed to ProcessCloser when time expires. The constructor replaces the F4 default with
        /// the registry value "CloseShortcut" when one is stored.
        /// </summary>
        public Keys CloseShortcut { get; set; } = Keys.F4;

        public TimerForm()
        {
            // Controls must exist before LoadAndApplyFont and LoadSettings touch the labels.
            // LoadSettings must also run before CreateWebSocket, because it sets serverURL.
            InitializeComponent();
            _errorUpdateHandler = ProcessQueueErrors;

            // Replaces the designer fonts with the shared fonts from FontManager.
            LoadAndApplyFont();
            LoadSettings();
            // Ticks is stored as a string of ticks; KillMode and CloseShortcut as ints.
            long.TryParse(RegistryManager.Instance.GetString("Ticks", "0"), out remainingTimeTicks);
            // A stored number outside the enum is cast without a check. It then matches neither
            // branch in OnTimerExpired, so no processes are touched.
            killMode = (__KillMode)RegistryManager.Instance.GetInt("KillMode", (int)__KillMode.Closer);
            CloseShortcut = (Keys)RegistryManager.Instance.GetInt("CloseShortcut", (int)CloseShortcut);

            // The drawing form is owned by the blank form, and the card and settings forms are
            // later owned by the drawing form, which keeps each one above the form it belongs to.
            blankForm = new BlankForm();
            drawingForm = new DrawingForm { Owner = blankForm };
            // Both cover forms share this form's FormClosing handler, so a user cannot close them
            // either.
            blankForm.FormClosing += TimerForm_FormClosing;
            drawingForm.FormClosing += TimerForm_FormClosing;

            // Created even when the port is missing: the tick calls it every 5 s.
            serialRF = new TokSerialRF { ComPort = RegistryManager.Instance.GetString("RF-COMPort", "COM1") };
            serialRF.OpenSerialPort();

            // Hooks every child control, recursively, into the drag and double-press logic.
            // Controls added after this point are not hooked.
            AttachMouseDownEvent(this);

            // Connects before the ping thread starts, so the thread usually finds a manager. It
            // also checks for null on each pass.
            CreateWebSocket();
            // A background thread, so it does not keep the process alive once the UI exits. It
            // runs SendPing's endless loop.
            new Thread(() => SendPing()) { IsBackground = true }.Start();
        }

        BlankForm blankForm = null;
        DrawingForm drawingForm = null;
        TouchCardForm touchCardForm = null;
        AdminAuthForm adminAuthForm = null;
        SettingForm settingForm = null;

        /// <summary>
        /// Shows only forms that are hidden, so calling it on every tick adds no repeated Show
        /// calls.
        /// </summary>
        void ShowBlankForm()
        {
            if (blankForm != null && !blankForm.Visible)
                blankForm.Show();
            if (drawingForm != null && !drawingForm.Visible)
                drawingForm.Show();
        }
        void HideBlankForm()
        {
            if (blankForm != null && blankForm.Visible)
                blankForm.Hide();
            if (drawingForm != null && drawingForm.Visible)
                drawingForm.Hide();
        }
        /// <summary>
        /// Called from the constructor and from the ping thread. UpdateStatus hands its label
        /// updates to the UI thread when needed.
        /// </summary>
        private void CreateWebSocket()
        {
            UpdateStatus("서버 연결중");
            // The manager being replaced is disposed, so its queue-draining task ends with it.
            this.webSocketManager?.Dispose();
            this.webSocketManager = new WebSocketManager(this.serverURL);
            // On every (re)connect, logs in only when both a shop ID and a positive machine number
            // are configured, and reports the remaining seconds. Without them it returns early,
            // and the existing card and settings forms keep their old manager.
            this.webSocketManager.OnConnected += (s, e) =>
            {
                UpdateStatus("서버 연결 성공");
                var shopID = RegistryManager.Instance.GetString("ShopID", "");
                var machineNumber = RegistryManager.Instance.GetInt("MachineNumber", 0);
                if (string.IsNullOrEmpty(shopID) || machineNumber <= 0)
                    return;
                this.webSocketManager.SendLogin(shopID, machineNumber, (int)(TimeSpan.FromTicks(this.remainingTimeTicks).TotalSeconds));

                // The card and settings forms keep the manager they were given when created. After
                // a reconnect, this points them at the new one.
                if (this.touchCardForm != null)
                {
                    this.touchCardForm.SetWebSocketManager(this.webSocketManager);
                }
                this.settingForm?.SetWebSocketManager(this.webSocketManager);
            };
            this.webSocketManager.OnDisconnected += (s, reason) =>
            {
                UpdateStatus("서버 연결 종료");
                this.webSocketManager.Disconnect(false);
            };
            // Both handlers only enqueue. Parsing and UI work happen later on the UI thread.
            this.webSocketManager.OnMessageReceived += Net_OnMessageReceived;
            this.webSocketManager.OnErrorOccurred += Net_OnError;

            webSocketManager.Connect();
        }

        __KillMode killMode = __KillMode.Closer;
        public __KillMode KillMode
        {
            get { return this.killMode; }
            set { this.killMode = value; }
        }

        /// <summary>
        /// Runs on the UI thread from the timer tick. The raw message is first shown as the status
        /// text. The JSON must be a flat object whose values bind as strings: it is skipped if it
        /// lacks an "ID" key, and any exception not caught in a case ends in the outer catch as a
        /// status message.
        /// </summary>
        void ParseMessage(string message)
        {
            try
            {
                UpdateStatus(message);
                var parsed = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);
                if (parsed == null || !parsed.ContainsKey("ID")) return;
                string id = parsed["ID"].ToString();
                switch (id)
                {
                    case "TOUCH_CARD":
                        // A missing "addSecs", "credit" or "time" key throws before any time is
                        // added, so a partial message leaves the credit unchanged.
                        try
                        {
                            var addSecs = Convert.ToInt32(parsed["addSecs"]);
                            var credit = Convert.ToInt32(parsed["credit"]);
                            var time = Convert.ToInt32(parsed["time"]);
                            if (addSecs > 0)
                            {
                                // Minutes use integer division: 150 seconds shows as 2.
                                UpdateStatus($"[{(touchCardForm?.CardIndex > 0 ? touchCardForm.CardIndex.ToString() : "N/A")}][{addSecs / 60:N0}분][{credit:N0}원]");
                            }
                            EnsureTouchCardFormCreated();
                            // addSecs is added even when it is zero or negative. The new total is
                            // saved at once so it survives a restart.
                            this.remainingTimeTicks += TimeSpan.FromSeconds(addSecs).Ticks;
                            var timespan = TimeSpan.FromTicks(this.remainingTimeTicks);
                            RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());
                            this.touchCardForm.SetTime(string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds));

                            this.touchCardForm.UpdateCardInfo(credit, time);

                            if (!touchCardForm.Visible)
                            {
                                touchCardForm.Show();
                                touchCardForm.BringToFront();
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus($"[ERR]" + ex.Message);
                        }
                        break;
                    case "QUERY_CARD":
                        try
                        {
                            // Only error 0 with a positive "idx" opens the card form. The form
                            // shows the current remaining time, and nothing is added to it.
                            int error = Convert.ToInt32(parsed["error"]);
                            if (error == 0)
                            {
                                int index = Convert.ToInt32(parsed["idx"]);
                                int isMaster = Convert.ToInt32(parsed["is_master"]);
                                if (index > 0)
                                {
                                    string cardID = parsed["card"];
                                    int credit = Convert.ToInt32(parsed["credit"]);
                                    int time = Convert.ToInt32(parsed["time"]);                                    
                                    EnsureTouchCardFormCreated();
                                    var timespan = TimeSpan.FromTicks(this.remainingTimeTicks);                                    
                                    this.touchCardForm.SetTime(string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds));
                                    this.touchCardForm.SetCardInfo(index, cardID, credit, time);

                                    if (!touchCardForm.Visible)
                                    {
                                        touchCardForm.Show();
                                        touchCardForm.BringToFront();
                                    }
                                }
                                else
                                {
                                    // Falls back to a built-in message when the server gives no
                                    // "err_msg".
                                    string err_msg = parsed.ContainsKey("err_msg") ? parsed["err_msg"] : "미등록 카드";
                                    UpdateStatus($"[ERR] {err_msg}");
                                }
                            }
                            else
                            {
                                string err_msg = parsed.ContainsKey("err_msg") ? parsed["err_msg"] : "카드 조회 오류";
                                UpdateStatus($"[ERR] {err_msg}");
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus($"[ERR]" + ex.Message);
                        }
                        break;
                    // Zeroes the credit but leaves useMachine alone. If the machine is in use, the
                    // next tick finds no time and calls OnTimerExpired.
                    case "RESET_TIME":
                        {
                            this.remainingTimeTicks = 0;                            
                            RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());
                        }
                        break;

                    case "PC_START":
                        {
                            OnPCStart();
                        }
                        break;
                    case "PC_STOP":
                        {
                            OnPCStop();
                        }
                        break;
                    // This case and the next two have no inner try, so a missing "time" key or a
                    // non-numeric value goes to the outer catch.
                    case "ADD_TIME":
                        int addTime = Convert.ToInt32(parsed["time"]);
                        // TicksPerSecond is a long, so the product is long and large values do not
                        // overflow int. For example, 3600 s becomes 36,000,000,000 ticks.
                        this.remainingTimeTicks += addTime * TimeSpan.TicksPerSecond;
                        RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());
                        break;
                    // Adds service time and turns the card form into a master session with no
                    // card. Setting UseMachine through the property sends PC start to the server
                    // if the machine was idle. The master flag also makes later PC_START messages
                    // do nothing in OnPCStart.
                    case "ADD_SERVICE":
                        int addService = Convert.ToInt32(parsed["time"]);
                        this.remainingTimeTicks += addService * TimeSpan.TicksPerSecond;
                        RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());
                        EnsureTouchCardFormCreated();
                        this.touchCardForm.CardIndex = -1;
                        this.touchCardForm.CardID = "";
                        this.touchCardForm.IsMaster = true;
                        this.touchCardForm.Hide();
                        UseMachine = true;  // add service scenario, no need to start by TOUCH_CARD
                        break;
                    // Subtracts with a floor of zero. With 600 s left, a delete of 900 s leaves 0,
                    // not a negative value.
                    case "DELETE_TIME":
                        {
                            int deleteTime = Convert.ToInt32(parsed["time"]);
                            if (this.remainingTimeTicks >= (deleteTime * TimeSpan.TicksPerSecond))
                                this.remainingTimeTicks -= (deleteTime * TimeSpan.TicksPerSecond);
                            else
                                this.remainingTimeTicks = 0;
                            RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());
                        }
                        break;

                    // Updates the card identity only when both "sid" and "mid" are positive. The
                    // remaining time is not changed here.
                    case "LOGIN":
                        try
                        {
                            int sid = Convert.ToInt32(parsed["sid"]);
                            int mid = Convert.ToInt32(parsed["mid"]);
                            int cardIndex = Convert.ToInt32(parsed["card_idx"]);
                            string cardID = parsed["card"];

                            if (sid > 0 && mid > 0)
                            {
                                EnsureTouchCardFormCreated();
                                this.touchCardForm.CardIndex = cardIndex;
                                this.touchCardForm.CardID = cardID;
                            }
                            else
                            {
                                UpdateStatus("[ERR] 로그인 실패");
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus($"[ERR]" + ex.Message);
                        }
                        break;

                    // Nothing more to do: the raw text was already shown as the status.
                    case "PING":
                        break;

                    // PC 재부팅 명령어
                    case "REBOOT_PC":
                    case "REBOOT_ALL_PC":
                        // The force flag is passed, so applications cannot hold up the restart. If
                        // the call fails, the Win32 error is turned into an exception whose
                        // message goes to the status line.
                        try
                        {
                            UpdateStatus("PC 재부팅을 준비 중입니다 (권한 획득)...");
                            // 1. 먼저 프로세스 토큰에 SeShutdownPrivilege(시스템 종료 권한)를 활성화합니다.
                            bool isPrivilegeEnabled = WinAPI.EnableShutdownPrivilege();
                            if (!isPrivilegeEnabled)
                            {
                                throw new Exception("시스템 재부팅 권한(SeShutdownPrivilege) 활성화에 실패했습니다.");
                            }

                            // 2. 권한 활성화 성공 시 PC 종료 (강제 재시작) 명령 내리기
                            UpdateStatus("PC 재부팅을 수행합니다...");
                            // EWX_FORCE(0x4) | EWX_REBOOT(0x2)
                            if (!WinAPI.ExitWindowsEx(4 | 2, 0x80000000))
                            {
                                throw new Win32Exception(Marshal.GetLastWin32Error());
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus("[ERR] 재부팅 실패: " + ex.Message);
                        }
                        break;

                    // PC 전원 종료 명령어
                    case "SHUTDOWN_PC":
                    case "SHUTDOWN_ALL_PC":
                        // Same order as the reboot case: the privilege comes first, then a forced
                        // shutdown. Both failure paths end in the catch below.
                        try
                        {
                            UpdateStatus("PC 전원 종료를 준비 중입니다 (권한 획득)...");
                            // 1. 먼저 프로세스 토큰에 SeShutdownPrivilege(시스템 종료 권한)를 활성화합니다.
                            bool isPrivilegeEnabled = WinAPI.EnableShutdownPrivilege();
                            if (!isPrivilegeEnabled)
                            {
                                throw new Exception("시스템 전원 종료 권한(SeShutdownPrivilege) 활성화에 실패했습니다.");
                            }

                            // 2. 권한 활성화 성공 시 PC 전원 끄기(강제 종료) 명령 내리기
                            UpdateStatus("PC 전원을 종료합니다...");
                            // EWX_FORCE(0x4) | EWX_SHUTDOWN(0x1)
                            if (!WinAPI.ExitWindowsEx(4 | 1, 0x80000000))
                            {
                                throw new Win32Exception(Marshal.GetLastWin32Error());
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus("[ERR] 종료 실패: " + ex.Message);
                        }
                        break;

                    default:
                        UpdateStatus("알 수 없는 메시지 ID: " + id);
                        break;
                }
            }
            catch (Exception ex)
            {
                UpdateStatus("메시지 처리 오류: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the dialog if it was never made or was disposed, so a closed dialog is not
        /// reused.
        /// </summary>
        void EnsureAdminAuthFormCreated()
        {
            if (this.adminAuthForm == null || this.adminAuthForm.IsDisposed)
                this.adminAuthForm = new AdminAuthForm();
        }

        /// <summary>
        /// The card form is created lazily and rebuilt after disposal. It gets the manager current
        /// at that moment, and OnConnected replaces it after a reconnect.
        /// </summary>
        void EnsureTouchCardFormCreated()
        {
            if (this.touchCardForm == null || this.touchCardForm.IsDisposed)
            {
                this.touchCardForm = new TouchCardForm(this, this.webSocketManager);
                this.touchCardForm.Owner = this.drawingForm;

                this.touchCardForm.SetMachineNumber(RegistryManager.Instance.GetInt("MachineNumber", 0));
            }
        }

        void EnsureSettingFormCreated()
        {
            if (this.settingForm == null || this.settingForm.IsDisposed)
            {
                // The setting form gets this form, the current WebSocket manager and the serial RF
                // reader.
                this.settingForm = new SettingForm(this, this.webSocketManager, this.serialRF);
                this.settingForm.Owner = this.drawingForm;
            }
        }

        void LoadAndApplyFont()
        {
            this.labelMachineNumber.Font = FontManager.Instance.customFont36;
            this.labelTime.Font = FontManager.Instance.customFont36;
            this.labelStatus.Font = FontManager.Instance.customFont8;
        }

        /// <summary>
        /// Empty stored URLs keep the current serverURL. The machine number label is filled only
        /// when both shop ID and machine number are set. The method returns whether that is the
        /// case, and any registry error is shown as status and counts as false.
        /// </summary>
        bool LoadSettings()
        {
            try
            {
                var loadedURL = RegistryManager.Instance.GetString("ServerURL", this.serverURL);
                var loadedShopID = RegistryManager.Instance.GetString("ShopID", "");
                var loadedMachineNumber = RegistryManager.Instance.GetInt("MachineNumber", 0);

                if (!string.IsNullOrEmpty(loadedURL))
                {
                    serverURL = loadedURL;
                }

                if (loadedShopID != "" && loadedMachineNumber > 0)
                {
                    this.labelMachineNumber.Text = loadedMachineNumber.ToString();
                    return true;
                }
                else
                {
                    this.labelMachineNumber.Text = "";
                    return false;
                }
            }
            catch(Exception ex)
            {
                UpdateStatus($"설정 로드 오류: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Walks the control tree depth first. The form's own surface is not hooked, only the
        /// controls placed on it.
        /// </summary>
        void AttachMouseDownEvent(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                control.MouseDown += Control_MouseDown;
                if (control.HasChildren)
                {
                    this.AttachMouseDownEvent(control);
                }
            }
        }

        /// <summary>
        /// Reached from Control_MouseDown, not from a DoubleClick event. The auth dialog is modal
        /// and owned by the drawing form. The typed password is checked against the stored
        /// "AdminPassword" value, or a built-in default if none is stored. On success the settings
        /// form opens without blocking.
        /// </summary>
        void AllControl_DoubleClick(object sender, EventArgs e)
        {
            EnsureAdminAuthFormCreated();

            if (this.adminAuthForm.ShowDialog(drawingForm) == DialogResult.OK)
            {
                if (AdminAuthForm.IsPassword(this.adminAuthForm.Password, RegistryManager.Instance.GetString("AdminPassword", "1397")))
                {
                    this.EnsureSettingFormCreated();
                    this.settingForm.Show();
                }
                else
                    MessageBox.Show("인증 실패");
            }
        }

        /// <summary>
        /// May be called from any thread. It marshals to the UI thread and applies the same shop
        /// and machine rule as LoadSettings.
        /// </summary>
        public void ChangeShopInfo()
        {
            if (InvokeRequired == true)
            { this.BeginInvoke(new Action(() => { ChangeShopInfo(); })); return; }

            var shopID = RegistryManager.Instance.GetString("ShopID", "");
            var machineNumber = RegistryManager.Instance.GetInt("MachineNumber", 0);

            if ((shopID != "") && (machineNumber > 0))
                this.labelMachineNumber.Text = machineNumber.ToString();
            else
                this.labelMachineNumber.Text = "";
        }

        long lastClickTicks = 0;
        /// <summary>
        /// Two left presses within the system double-click time open the admin check. The timestamp
        /// is then cleared, so a third press starts a new pair. Any other left press starts a
        /// window drag.
        /// </summary>
        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {                
                var ticks = DateTime.Now.Ticks;
                if ((ticks - lastClickTicks) < TimeSpan.TicksPerMillisecond * SystemInformation.DoubleClickTime)
                {                    
                    AllControl_DoubleClick(sender, e);
                    lastClickTicks = 0;
                    return;
                }
                lastClickTicks = ticks;
                ReleaseCapture();
                // The drag runs inside SendMessage until the button is released, so OnDragFinished
                // sees the final position.
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                OnDragFinished();
            }
        }
        /// <summary>
        /// Snaps the form to the nearest of eight positions on its current screen: the corners, the
        /// top and bottom centers, and the left and right middles. They are numbered 0 to 7 in the
        /// same order as SetStartupPosition. For a 1920×1040 working area and a 580-wide form, slot
        /// 1 is at (670, 0). A form dropped at (700, 30) is about 42 px from it, so it snaps there.
        /// </summary>
        void OnDragFinished()
        {
            var workingArea = Screen.FromControl(this).WorkingArea;
            var formWidth = this.Width;
            var formHeight = this.Height;

            var comparePositions = new[]
            {
                new Point(workingArea.Left, workingArea.Top),
                new Point(workingArea.Left + workingArea.Width / 2 - formWidth / 2, workingArea.Top),
                new Point(workingArea.Right - formWidth, workingArea.Top),
                new Point(workingArea.Left, workingArea.Top + workingArea.Height / 2 - formHeight / 2),
                new Point(workingArea.Right - formWidth, workingArea.Top + workingArea.Height / 2 - formHeight / 2),
                new Point(workingArea.Left, workingArea.Bottom - formHeight),
                new Point(workingArea.Left + workingArea.Width / 2 - formWidth / 2, workingArea.Bottom - formHeight),
                new Point(workingArea.Right - formWidth, workingArea.Bottom - formHeight),
            };
            Point location = this.Location;
            var targetPosition = comparePositions[0];

            double minimalDistance = Double.MaxValue;
            int index = 0;
            foreach (var comparePosition in comparePositions)
            {
                double distance = Math.Sqrt(Math.Pow(comparePosition.X - location.X, 2) + Math.Pow(comparePosition.Y - location.Y, 2));
                // A strict comparison means a tie keeps the lower index. The registry is written
                // on each new minimum, so the last write is the chosen slot.
                if (distance < minimalDistance)
                {
                    minimalDistance = distance;
                    targetPosition = comparePosition;
                    RegistryManager.Instance.SetInt("positionIndex", index);
                }
                ++index;
            }

            // Set the Location property to a new Point using the Cartesian coordinates of the closest corner
            Location = targetPosition;
        }

        void TimerForm_Load(object sender, EventArgs e)
        {
            // Restores the slot saved by OnDragFinished. Unknown values fall back to the top-left
            // corner in SetStartupPosition.
            var positionIndex = RegistryManager.Instance.GetInt("positionIndex", 0);
            SetStartupPosition(positionIndex); // Set the start position.
        }

        void SetStartupPosition(int positionIndex)
        {
            // Get the size of the primary monitor's working area
            var workingArea = Screen.PrimaryScreen.WorkingArea;

            // Get the dimensions of the form
            var formWidth = this.Width;
            var formHeight = this.Height;

            // Initialize a Point
            Point startupPosition = new Point(0, 0);
            switch (positionIndex)
            {
                case 0:
                    startupPosition = new Point(workingArea.Left, workingArea.Top);
                    break;
                case 1:
                    startupPosition = new Point(workingArea.Left + workingArea.Width / 2 - formWidth / 2, workingArea.Top);
                    break;
                case 2:
                    startupPosition = new Point(workingArea.Right - formWidth, workingArea.Top);
                    break;
                case 3:
                    startupPosition = new Point(workingArea.Left, workingArea.Top + workingArea.Height / 2 - formHeight / 2);
                    break;
                case 4:
                    startupPosition = new Point(workingArea.Right - formWidth, workingArea.Top + workingArea.Height / 2 - formHeight / 2);
                    break;
                case 5:
                    startupPosition = new Point(workingArea.Left, workingArea.Bottom - formHeight);
                    break;
                case 6:
                    startupPosition = new Point(workingArea.Left + workingArea.Width / 2 - formWidth / 2, workingArea.Bottom - formHeight);
                    break;
                case 7:
                    startupPosition = new Point(workingArea.Right - formWidth, workingArea.Bottom - formHeight);
                    break;
                default:
                    startupPosition = new Point(workingArea.Left, workingArea.Top);
                    break;
            }

            // Set the StartPosition property to Manual
            this.StartPosition = FormStartPosition.Manual;

            // Set the Location property to a new Point using the Cartesian coordinates of the closest corner
            this.Location = startupPosition;
        }

        long _lastSavedTicks = 0;
        /// <summary>
        /// Guards the tick against re-entry while it is still running, for example if a dialog
        /// inside it pumps messages.
        /// </summary>
        bool _processingTimerUpdate = false;
        bool _processingTimerExpired = false;
        /// <summary>
        /// Runs every timer interval on the UI thread, and does nothing until a WebSocket manager
        /// exists. Each pass reads one card from the RF reader, parses up to three queued messages,
        /// refreshes the status every five seconds, and then counts the credit down. Last, it shows
        /// or hides the cover forms and updates the time labels.
        /// </summary>
        void timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_processingTimerUpdate == true) return;
            try
            {
                _processingTimerUpdate = true;

                if (this.webSocketManager != null)
                {
                    try
                    {
                        var card = Singleton<RFReader>.Instance.Dequeue();
                        if (!string.IsNullOrEmpty(card))
                            OnCardRead(card);
                    }
                    catch (Exception ex)
                    {
                        UpdateStatus($"Error: {ex.Message}");
                    }

                    int maxDequeue = 3; // to keep responsive
                    int i = 0;
                    while (i < maxDequeue && _queueMessages.TryDequeue(out var message))
                    {
                        this.ParseMessage(message);
                        ++i;
                    }
                    try
                    {
                        // 50,000,000 ticks is five seconds. The check also resends the power-on
                        // output to the RF board on the same schedule.
                        if (DateTime.Now.Ticks - lastStatusUpdateTicks > 50_000_000)
                        {
                            lastStatusUpdateTicks = DateTime.Now.Ticks;
                            if (webSocketManager.IsConnected == true)
                            {
                                labelStatus.ForeColor = Color.Lime;
                                if (this.remainingTimeTicks > 0)
                                    this.labelStatus.Text = useMachine ? $"[{(touchCardForm?.CardIndex > 0 ? touchCardForm.CardIndex.ToString() : "N/A")}] 이용중" : $"[{(touchCardForm?.CardIndex > 0 ? touchCardForm.CardIndex.ToString() : "N/A")}] 이용대기";
                                else
                                    this.labelStatus.Text = $"[{(touchCardForm?.CardIndex > 0 ? touchCardForm.CardIndex.ToString() : "N/A")}] 이용시간 없음";
                            }
                            else
                            {
                                labelStatus.ForeColor = Color.Yellow;
                                this.labelStatus.Text = $"[{(touchCardForm?.CardIndex > 0 ? touchCardForm.CardIndex.ToString() : "N/A")}] 서버 연결 종료";
                            }

                            // retry turn on power
                            serialRF.SendOutputAOn();
                        }
                        Int64 currentTicks = DateTime.Now.Ticks;
                        // Elapsed time is measured from the wall clock, not from the timer
                        // interval, so late or skipped ticks still charge the real time.
                        Int64 passedTicks = currentTicks - lastUpdateTicks;
                        lastUpdateTicks = currentTicks;
                        if (this.useMachine == true)
                        {
                            if (this.remainingTimeTicks > 0)
                            {
                                // Example: 500,000 ticks left, and 1,000,000 pass. The value goes
                                // to −500,000 and is clamped to 0, and PC stop is sent once with 0
                                // seconds. Writing the field directly, not the property, keeps the
                                // stop from being sent a second time.
                                this.remainingTimeTicks -= passedTicks;
                                if (this.remainingTimeTicks < 0)
                                // 남은 시간이 0보다 적으면, 시간을 0으로 맞춤.
                                {
                                    this.remainingTimeTicks = 0;
                                    this.useMachine = false;
                                    webSocketManager.SendPCStop(touchCardForm?.CardID, 0);
                                }
                            }
                            // Also catches use that starts with no credit, such as after
                            // RESET_TIME. In that case no PC stop is sent.
                            if (this.remainingTimeTicks <= 0)
                            // 시간이 0이라면
                            {
                                this.useMachine = false;
                                OnTimerExpired();
                            }
                            // Saves about once per second of change, and always at zero. The value
                            // is copied before the thread-pool write, so later ticks cannot change
                            // what gets saved.
                            if ((Math.Abs(_lastSavedTicks - this.remainingTimeTicks) >= TimeSpan.TicksPerSecond) || (this.remainingTimeTicks == 0))
                            {
                                var ticksToSave = this.remainingTimeTicks;
                                _lastSavedTicks = ticksToSave;
                                Task.Run(() =>
                                {
                                    RegistryManager.Instance.SetString("Ticks", ticksToSave.ToString());
                                });
                            }
                        }
                        else
                        {
                            // When the machine is idle, expiry is requested on every tick.
                            // OnTimerExpired's own guard and its one-second pause limit how often
                            // processes are closed.
                            OnTimerExpired();
                        }

                        // The cover forms come down only while the machine is in use and has
                        // credit left.
                        if ((this.UseMachine == true) && (this.remainingTimeTicks > 0))
                            this.HideBlankForm();
                        else
                            this.ShowBlankForm();
                        // Whole hours, days included: 25 hours of credit shows as 25:00:00.
                        var timespan = TimeSpan.FromTicks(this.remainingTimeTicks);
                        var newText = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
                        if (this.labelTime.Text != newText)
                        {
                            this.labelTime.Text = newText;
                        }

                        // 터치 카드의 타임 정보도 같이 갱신
                        if (this.touchCardForm != null && this.touchCardForm.Visible)
                        {
                            this.touchCardForm.SetTime(newText);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                _processingTimerUpdate = false;
            }
        }

        /// <summary>
        /// Blocks closing by the user, including Alt+F4, for this form and both cover forms. Other
        /// close reasons, such as Windows shutting down, still go through.
        /// </summary>
        void TimerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // program killed
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }

        void Net_OnMessageReceived(object sender, string message)
        {
            _queueMessages.Enqueue(message);
        }

        /// <summary>
        /// Enqueues first so the message is never lost. It then posts a drain to the UI thread only
        /// if a handle exists, because BeginInvoke needs one.
        /// </summary>
        void Net_OnError(object sender, string error)
        {
            _queueErrors.Enqueue(error);
            if (IsHandleCreated == true)
                BeginInvoke(_errorUpdateHandler);
        }

        /// <summary>
        /// Safe to call from any thread: off the UI thread, it posts itself back and returns at
        /// once. Messages posted this way are shown in the order they were posted.
        /// </summary>
        void UpdateStatus(string message)
        {
            if (InvokeRequired == true)
            { this.BeginInvoke(new Action(() => { UpdateStatus(message); })); return; }

            this.labelStatus.ForeColor = Color.Lime;
            this.labelStatus.Text = message;
        }

        /// <summary>
        /// The server's reply comes back later as a QUERY_CARD message, which opens the card form.
        /// </summary>
        void OnCardRead(string cardID)
        {
            if ((this.webSocketManager != null) && (this.webSocketManager.IsConnected))
                this.webSocketManager.SendQueryCard(cardID);
            else
                UpdateStatus("서버에 연결되어 있지 않습니다. 카드 인식 데이터를 전송할 수 없습니다.");
        }

        /// <summary>
        /// Loops forever on the ping thread every 100 ms. It pings with the remaining whole seconds
        /// when the manager asks for one, and builds a new connection when the manager reports it
        /// wants to reconnect.
        /// </summary>
        Task SendPing()
        {
            while (true)
            {
                if (webSocketManager != null)
                {
                    if (webSocketManager.IsConnected == true)
                    {
                        if (webSocketManager.ToSendPing == true)
                            webSocketManager.SendPing((int)(this.remainingTimeTicks / TimeSpan.TicksPerSecond));
                    }
                    else
                    {
                        if (webSocketManager.ToReconnect == true) CreateWebSocket();
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Ignored while the card form is in a master session. Otherwise it marks the machine in
        /// use without notifying the server and hides the card form so the desktop is reachable.
        /// </summary>
        public void OnPCStart()
        {
            if (touchCardForm != null && touchCardForm.IsMaster == true) return;

            useMachine = true;
            if (this.touchCardForm != null && this.touchCardForm.Visible)
                this.touchCardForm.Hide();
        }

        /// <summary>
        /// Drops all credit, saves zero, and clears the card identity and master flag. It then
        /// starts expiry at once instead of waiting for the next tick.
        /// </summary>
        public void OnPCStop()
        {
            useMachine = false;
            this.remainingTimeTicks = 0;
            RegistryManager.Instance.SetString("Ticks", this.remainingTimeTicks.ToString());

            if (this.touchCardForm != null)
            {
                touchCardForm.CardIndex = -1;
                touchCardForm.CardID = "";
                touchCardForm.IsMaster = false;
                if(touchCardForm.Visible)
                    touchCardForm.Hide();
            }
            OnTimerExpired();
        }

        /// <summary>
        /// Only one expiry run at a time: a second call while one is active returns immediately.
        /// The work runs on the thread pool and does nothing while the settings form is open. The
        /// one-second sleep keeps the guard set after closing processes, and the guard is cleared
        /// in finally even when an exception is discarded.
        /// </summary>
        void OnTimerExpired()
        {
            if (_processingTimerExpired == true) return;

            _processingTimerExpired = true;
            Task.Run(() =>
            {
                try
                {
                    if (this.settingForm != null && !this.settingForm.IsDisposed && this.settingForm.Visible)
                        return;

                    if (this.killMode == __KillMode.Closer)
                    {
                        // Both helpers are created on first use and reused on later expiries.
                        if (this.processCloser == null)
                            this.processCloser = new ProcessCloser();
                        this.processCloser.CloseAllCurrentUserProcesses(CloseShortcut);
                    }
                    else if (this.killMode == __KillMode.Killer)
                    {
                        if (this.processKiller == null)
                            this.processKiller = new ProcessKiller();
                        this.processKiller.KillAllCurrentUserProcesses();
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception)
                {
                }
                finally
                {
                    _processingTimerExpired = false;
                }
            });
        }
    }
}
