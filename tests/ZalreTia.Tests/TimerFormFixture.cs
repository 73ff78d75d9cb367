using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalreTia.Tests
{
    /// <summary>The shop server's end of a PC's connection: records what the PC sends.</summary>
    public class ShopSession : WebSocketBehavior
    {
        internal static TimerFormFixture Fixture;

        protected override void OnMessage(MessageEventArgs e)
        {
            Fixture.Record(JObject.Parse(e.Data));
        }
    }

    [CollectionDefinition("TimerForm")]
    public class TimerFormCollection : ICollectionFixture<TimerFormFixture>
    {
    }

    /// <summary>
    /// One TimerForm, as Program.Main starts it, on its own UI thread, logged in to a WebSocket
    /// server on 127.0.0.1 that stands in for the shop server, and reading cards from a pty.
    /// Its ping loop never ends, so all the form's tests share it. The registry key
    /// HKCU\Software\ZalreTia is set anew.
    /// </summary>
    public class TimerFormFixture : IDisposable
    {
        public const long StoredTicks = 3723 * TimeSpan.TicksPerSecond; // 01:02:03
        public const Keys StoredShortcut = Keys.Control | Keys.Alt | Keys.F4;

        readonly WebSocketServer server;
        readonly List<JObject> received = new List<JObject>();
        readonly List<string> statuses = new List<string>();

        public readonly Pty Reader = new Pty(91);
        public TimerForm Form;
        public TimerForm.__KillMode StartKillMode;
        public Keys StartShortcut;
        public string StartMachineNumber, StartTime;
        public Point StartLocation;

        public TimerFormFixture()
        {
            var port = FreePort();
            server = new WebSocketServer(IPAddress.Loopback, port);
            ShopSession.Fixture = this;
            server.AddWebSocketService<ShopSession>("/");
            server.Start();

            Registry.CurrentUser.DeleteSubKeyTree(@"Software\ZalreTia", false);
            var registry = RegistryManager.Instance;
            registry.SetString("ServerURL", $"ws://127.0.0.1:{port}/");
            registry.SetString("ShopID", "shop1");
            registry.SetInt("MachineNumber", 7);
            registry.SetString("Ticks", StoredTicks.ToString());
            registry.SetInt("positionIndex", 2);
            registry.SetInt("KillMode", (int)TimerForm.__KillMode.Killer);
            registry.SetInt("CloseShortcut", (int)StoredShortcut);
            registry.SetString("RF-COMPort", Reader.Device);

            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                Form = new TimerForm();
                StartKillMode = Form.KillMode;
                StartShortcut = Form.CloseShortcut;
                // Back to the closer before the first tick: no test kills programs.
                Form.KillMode = TimerForm.__KillMode.Closer;
                Form.Controls["labelStatus"].TextChanged += (s, e) => { lock (statuses) statuses.Add(((Control)s).Text); };
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.Wait(30000), "TimerForm was not shown");
            Wait.Until(() => Text("labelTime") != "88:88:88");
            StartMachineNumber = Text("labelMachineNumber");
            StartTime = Text("labelTime");
            StartLocation = Ui(() => Form.Location);
            WaitFor("LOGIN", 0);
        }

        public void Dispose() => Reader.Dispose();

        /// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal void Record(JObject message)
        {
            lock (received) received.Add(message);
        }

        public T Ui<T>(Func<T> function) => (T)Form.Invoke(function);

        public void Ui(Action action) => Form.Invoke(action);

        public string Text(string controlName) => Ui(() => Form.Controls[controlName].Text);

        public T OpenForm<T>() where T : Form => Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));

        public bool BlankShown() => OpenForm<BlankForm>() != null;

        public void Click(Form form, string buttonName) => Ui(() => ((Button)form.Controls[buttonName]).PerformClick());

        /// <summary>Sends a message from the server to every connected PC.</summary>
        public void Send(object message)
        {
            server.WebSocketServices["/"].Sessions.Broadcast(JsonConvert.SerializeObject(message));
        }

        public void DropConnections()
        {
            var sessions = server.WebSocketServices["/"].Sessions;
            foreach (var id in sessions.IDs.ToList())
                sessions.CloseSession(id);
        }

        /// <summary>How many messages have been received: a starting point for WaitFor.</summary>
        public int Mark()
        {
            lock (received) return received.Count;
        }

        public int StatusMark()
        {
            lock (statuses) return statuses.Count;
        }

        public List<JObject> ReceivedSince(int mark)
        {
            lock (received) return received.Skip(mark).ToList();
        }

        public List<string> StatusesSince(int mark)
        {
            lock (statuses) return statuses.Skip(mark).ToList();
        }

        /// <summary>The first message with this action received at or after index from.</summary>
        public JObject WaitFor(string action, int from, int timeoutMs = 10000)
        {
            JObject found = null;
            Wait.Until(() => (found = ReceivedSince(from).FirstOrDefault(m => (string)m["action"] == action)) != null, timeoutMs, "no " + action);
            return found;
        }

        public void WaitForStatus(string status, int from)
        {
            Wait.Until(() => StatusesSince(from).Contains(status), 10000, "no status " + status);
        }

        /// <summary>Stops the PC as the server does: no time, not in use.</summary>
        public void Stop()
        {
            Send(new { ID = "PC_STOP" });
            Wait.Until(() => Ui(() => !Form.UseMachine && Form.RemainingTimeTicks == 0));
        }

        /// <summary>The server's answer to a card query, which shows the card window.</summary>
        public TouchCardForm QueryCard()
        {
            var shown = OpenForm<TouchCardForm>();
            if (shown != null)
                Click(shown, "buttonClose");
            Send(new { ID = "QUERY_CARD", error = 0, idx = 3, is_master = 0, card = "0012345678", credit = 5000, time = 3600 });
            TouchCardForm card = null;
            Wait.Until(() => (card = OpenForm<TouchCardForm>()) != null);
            return card;
        }
    }

    public static class Wait
    {
        public static void Until(Func<bool> condition, int timeoutMs = 10000, string what = "condition", Func<string> seen = null)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException(what + " not met in " + timeoutMs + " ms" + (seen == null ? "" : ", seen: " + seen()));
                Thread.Sleep(50);
            }
        }
    }
}
