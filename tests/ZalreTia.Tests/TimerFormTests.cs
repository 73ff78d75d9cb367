using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ZalreTia.Tests
{
    /// <summary>
    /// Same collection as CardReaderTests, so the shared form and server are never used by two
    /// tests at once.
    /// </summary>
    [Collection("TimerForm")]
    public class TimerFormTests
    {
        readonly TimerFormFixture f;

        public TimerFormTests(TimerFormFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// TimeSpan ticks: Seconds(600) is 6,000,000,000.
        /// </summary>
        static long Seconds(long seconds) => seconds * TimeSpan.TicksPerSecond;

        /// <summary>
        /// The registry keeps remaining time as tick text, compared against Seconds(n).ToString().
        /// </summary>
        static string StoredTicks => RegistryManager.Instance.GetString("Ticks", "");

        long Remaining => f.Ui(() => f.Form.RemainingTimeTicks);

        static string Text(Control form, string name) => form.Controls[name].Text;

        [Fact]
        public void Start_ShowsTheStoredNumberTimeAndPlaceAndModes()
        {
            Assert.Equal("7", f.StartMachineNumber);
            Assert.Equal("01:02:03", f.StartTime);
            var topRight = f.Ui(() => new Point(Screen.PrimaryScreen.WorkingArea.Right - f.Form.Width, Screen.PrimaryScreen.WorkingArea.Top));
            Assert.Equal(topRight, f.StartLocation);
            Assert.Equal(TimerForm.__KillMode.Killer, f.StartKillMode);
            Assert.Equal(TimerFormFixture.StoredShortcut, f.StartShortcut);
        }

        [Fact]
        public void Connect_LogsInAndLogsInAgainAfterTheServerDropsIt()
        {
            var login = f.WaitFor("LOGIN", 0);
            Assert.Equal("shop1", (string)login["shop_id"]);
            Assert.Equal(7, (int)login["machine_id"]);
            // 3723 is the stored 01:02:03 in seconds: 3600 + 120 + 3.
            Assert.Equal(3723, (int)login["ms"]);

            var mark = f.Mark();
            f.DropConnections();
            var again = f.WaitFor("LOGIN", mark, 30000);
            // Compared with the registry rather than "shop1", since another test may already have
            // changed the shop ID.
            Assert.Equal(RegistryManager.Instance.GetString("ShopID", ""), (string)again["shop_id"]);
        }

        [Fact]
        public void QueryCardAnswer_ShowsTheCardOrAnError()
        {
            var card = f.QueryCard();
            Assert.Equal("3", f.Ui(() => Text(card, "labelCardIndex")));
            Assert.Equal("5,000원", f.Ui(() => Text(card, "labelCredit")));
            Assert.Equal("01:00:00", f.Ui(() => Text(card, "labelCardTime")));
            Assert.Equal("0012345678", f.Ui(() => card.CardID));

            var mark = f.StatusMark();
            // A nonzero error shows err_msg after "[ERR] ".
            f.Send(new { ID = "QUERY_CARD", error = 3, err_msg = "정지된 카드" });
            f.WaitForStatus("[ERR] 정지된 카드", mark);
            // No error but idx 0 is reported as an unregistered card.
            f.Send(new { ID = "QUERY_CARD", error = 0, idx = 0, is_master = 0 });
            f.WaitForStatus("[ERR] 미등록 카드", mark);
        }

        [Fact]
        public void UseCard_SendsTouchCardAndItsAnswerAddsTime()
        {
            f.Stop();
            var card = f.QueryCard();
            var mark = f.Mark();
            f.Click(card, "buttonUse");
            var touch = f.WaitFor("TOUCH_CARD", mark);
            Assert.Equal("0012345678", (string)touch["card_id"]);
            Assert.Equal(0, (int)touch["ms"]);

            f.Send(new { ID = "TOUCH_CARD", addSecs = 600, credit = 4000, time = 600 });
            Wait.Until(() => Remaining == Seconds(600));
            Assert.Equal(Seconds(600).ToString(), StoredTicks);
            Assert.Equal("4,000원", f.Ui(() => Text(card, "labelCredit")));
            Assert.Equal("00:10:00", f.Ui(() => Text(card, "labelCardTime")));
        }

        [Fact]
        public void StartAndStop_CountDownWithTheBlankScreenHidden()
        {
            f.Stop();
            var card = f.QueryCard();
            f.Send(new { ID = "ADD_TIME", time = 600 });
            Wait.Until(() => Remaining == Seconds(600));
            var mark = f.Mark();
            f.Click(card, "buttonStart");
            var start = f.WaitFor("PC_START", mark);
            Assert.Equal("0012345678", (string)start["card_id"]);
            Assert.Equal(600, (int)start["ms"]);
            // Below 599 seconds proves the countdown started, and the blank screen must be hidden
            // by then.
            Wait.Until(() => Remaining < Seconds(599) && !f.BlankShown(), 10000, "counting down");
            Assert.Null(f.OpenForm<TouchCardForm>());

            f.Send(new { ID = "PC_STOP" });
            // PC_STOP zeroes the time, ends use and brings the blank screen back; the stored ticks
            // become "0".
            Wait.Until(() => Remaining == 0 && !f.Ui(() => f.Form.UseMachine) && f.BlankShown(), 10000, "stopped");
            Assert.Equal("0", StoredTicks);

            card = f.QueryCard();
            f.Send(new { ID = "ADD_TIME", time = 1 });
            Wait.Until(() => Remaining == Seconds(1));
            mark = f.Mark();
            f.Click(card, "buttonStart");
            // One second runs out right after starting, so a stop is sent reporting 0 left.
            var stop = f.WaitFor("PC_STOP", mark);
            Assert.Equal(0, (int)stop["ms"]);
            Wait.Until(() => f.BlankShown());
        }

        [Fact]
        public void ServerCommands_ChangeTheTimeTheCardAndTheStatus()
        {
            f.Stop();
            void Expect(object message, long seconds)
            {
                f.Send(message);
                Wait.Until(() => Remaining == Seconds(seconds), 10000, message.ToString());
                Assert.Equal(Seconds(seconds).ToString(), StoredTicks);
            }
            Expect(new { ID = "ADD_TIME", time = 100 }, 100);
            Expect(new { ID = "DELETE_TIME", time = 30 }, 70);
            // Deleting more than remains stops at 0: 70 - 1000 gives 0, not a negative time.
            Expect(new { ID = "DELETE_TIME", time = 1000 }, 0);
            Expect(new { ID = "ADD_TIME", time = 50 }, 50);
            Expect(new { ID = "RESET_TIME" }, 0);

            // As before any card is read: no card window yet.
            var cardField = typeof(TimerForm).GetField("touchCardForm", BindingFlags.NonPublic | BindingFlags.Instance);
            // Disposing and clearing the card window recreates the state before any card was read.
            f.Ui(() => { ((Form)cardField.GetValue(f.Form))?.Dispose(); cardField.SetValue(f.Form, null); });
            var mark = f.Mark();
            f.Send(new { ID = "ADD_SERVICE", time = 120 });
            Assert.Equal(120, (int)f.WaitFor("PC_START", mark)["ms"]);
            var stored = long.Parse(StoredTicks);
            // The range allows for the countdown that already ran before the registry was read:
            // 120 seconds minus up to 10.
            Assert.InRange(stored, Seconds(110), Seconds(120));
            var card = f.Ui(() => (TouchCardForm)cardField.GetValue(f.Form));
            // A service grant with no card makes a hidden master card window with an empty card
            // ID.
            Assert.True(f.Ui(() => card.IsMaster && card.CardID == "" && !card.Visible));
            f.Stop();

            // A LOGIN answer fills the card index and ID into the existing card window.
            f.Send(new { ID = "LOGIN", sid = 1, mid = 7, card_idx = 5, card = "CARD000005" });
            Wait.Until(() => f.Ui(() => card.CardIndex == 5 && card.CardID == "CARD000005"));

            var statusMark = f.StatusMark();
            f.Send(new { ID = "NO_SUCH_ID" });
            f.WaitForStatus("알 수 없는 메시지 ID: NO_SUCH_ID", statusMark);
        }

        [Fact]
        public void Admin_RightPasswordOpensSettingsThatStoreShopInfoAndModes()
        {
            SettingForm OpenSettings(string password)
            {
                var doubleClick = typeof(TimerForm).GetMethod("AllControl_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                // BeginInvoke because the prompt is modal. A synchronous call would block the UI
                // thread that f.Ui needs.
                f.Form.BeginInvoke(new Action(() => doubleClick.Invoke(f.Form, new object[] { f.Form, EventArgs.Empty })));
                AdminAuthForm auth = null;
                Wait.Until(() => (auth = f.OpenForm<AdminAuthForm>()) != null);
                f.Ui(() => auth.Controls["textBoxPassword"].Text = password);
                f.Click(auth, "buttonOK");
                SettingForm opened = null;
                Wait.Until(() => (opened = f.OpenForm<SettingForm>()) != null);
                return opened;
            }
            var settings = OpenSettings("1397");

            // A reconnect after the window opened: the window must use the new connection.
            var mark = f.Mark();
            // The reconnect happens while the settings window is open.
            f.DropConnections();
            f.WaitFor("LOGIN", mark, 30000);

            mark = f.Mark();
            f.Form.BeginInvoke(new Action(() => ((Button)settings.Controls["buttonChangeShopInfo"]).PerformClick()));
            NewRegisterForm register = null;
            Wait.Until(() => (register = f.OpenForm<NewRegisterForm>()) != null);
            f.Ui(() =>
            {
                register.Controls["textBoxShopID"].Text = "shop2";
                register.Controls["textBoxMachineNumber"].Text = "12";
            });
            f.Click(register, "buttonOK");
            var login = f.WaitFor("LOGIN", mark);
            Assert.Equal("shop2", (string)login["shop_id"]);
            Assert.Equal(12, (int)login["machine_id"]);
            Assert.Equal("12", f.Text("labelMachineNumber"));

            var onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // CheckBox has no PerformClick, so its click handler is reached through OnClick.
            f.Ui(() => onClick.Invoke(settings.Controls["checkBoxProcessKill"], new object[] { EventArgs.Empty }));
            Assert.Equal((int)TimerForm.__KillMode.Killer, RegistryManager.Instance.GetInt("KillMode", -1));
            f.Ui(() => onClick.Invoke(settings.Controls["checkBoxProcessClose"], new object[] { EventArgs.Empty }));
            Assert.Equal((int)TimerForm.__KillMode.Closer, RegistryManager.Instance.GetInt("KillMode", -1));

            var onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            var shortcut = Keys.Control | Keys.Shift | Keys.Q;
            f.Ui(() => onKeyDown.Invoke(settings.Controls["textBoxCloseShortcut"], new object[] { new KeyEventArgs(shortcut) }));
            // A lone modifier press after the shortcut must leave the stored Ctrl + Shift + Q in
            // place.
            f.Ui(() => onKeyDown.Invoke(settings.Controls["textBoxCloseShortcut"], new object[] { new KeyEventArgs(Keys.ControlKey | Keys.Control) }));
            Assert.Equal((int)shortcut, RegistryManager.Instance.GetInt("CloseShortcut", 0));
            Assert.Equal("Ctrl + Shift + Q", f.Ui(() => Text(settings, "textBoxCloseShortcut")));

            // A new password is not stored as it is typed, and opens the settings from then on.
            f.Ui(() => settings.Controls["textBoxPassword"].Text = settings.Controls["textBoxRePassword"].Text = "2468");
            f.Form.BeginInvoke(new Action(() => ((Button)settings.Controls["buttonChangePassword"]).PerformClick()));
            Form changed = null;
            // The confirmation box is found by type name and closed, so PerformClick can return.
            Wait.Until(() => (changed = f.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name.Contains("MessageBox")))) != null);
            f.Ui(() => changed.Close());
            // The default is "2468", so this fails if nothing was stored, and also if the stored
            // value holds the typed text.
            Assert.DoesNotContain("2468", RegistryManager.Instance.GetString("AdminPassword", "2468"));
            f.Ui(() => settings.Hide());
            // The same instance comes back, so the settings window is hidden and reused, not
            // recreated.
            Assert.Same(settings, OpenSettings("2468"));
            f.Ui(() => settings.Hide());
        }

        [Fact]
        public void RebootAndShutdown_ReachExitWindowsExWithoutError()
        {
            var mark = f.StatusMark();
            f.Send(new { ID = "REBOOT_PC" });
            f.Send(new { ID = "SHUTDOWN_PC" });
            f.Send(new { ID = "PING" });
            // The PING echo arrives after the two earlier commands, so their statuses are in by
            // then.
            f.WaitForStatus("{\"ID\":\"PING\"}", mark);
            var statuses = f.StatusesSince(mark);
            Assert.Contains("PC 재부팅을 수행합니다...", statuses);
            Assert.Contains("PC 전원을 종료합니다...", statuses);
            Assert.DoesNotContain(statuses, status => status.StartsWith("[ERR]"));
        }

        [Fact]
        public void Drag_SnapsToTheNearestPlaceAndASecondPressOpensTheAdminPrompt()
        {
            var onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            Action press = () => onMouseDown.Invoke(f.Form.Controls["labelTime"], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
            var area = f.Ui(() => Screen.PrimaryScreen.WorkingArea);
            var bottomLeft = f.Ui(() => new Point(area.Left, area.Bottom - f.Form.Height));
            // 40 right of and 30 above the bottom-left place, which the press snaps to, storing
            // index 5.
            f.Ui(() => f.Form.Location = new Point(bottomLeft.X + 40, bottomLeft.Y - 30));

            f.Ui(press);
            Assert.Equal(bottomLeft, f.Ui(() => f.Form.Location));
            Assert.Equal(5, RegistryManager.Instance.GetInt("positionIndex", -1));

            // The second press opens the modal admin prompt, hence BeginInvoke.
            f.Form.BeginInvoke(press);
            AdminAuthForm auth = null;
            Wait.Until(() => (auth = f.OpenForm<AdminAuthForm>()) != null);
            f.Click(auth, "buttonCancel");
            Wait.Until(() => f.OpenForm<AdminAuthForm>() == null);
            Assert.Null(f.OpenForm<SettingForm>());
        }
    }
}
