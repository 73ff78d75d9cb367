using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

namespace ZalreTia.Tests
{
    public class WebSocketManagerTests
    {
        /// <summary>
        /// The server makes a new behavior per session, so messages go to one static list, locked
        /// because sessions run on server threads.
        /// </summary>
        public class Recorder : WebSocketBehavior
        {
            internal static readonly List<string> Received = new List<string>();

            protected override void OnMessage(MessageEventArgs e)
            {
                lock (Received) Received.Add(e.Data);
            }
        }

        /// <summary>
        /// A server that opens the WebSocket and then never answers the PC's close frame, so the
        /// PC's socket stays closing for its wait time while Disconnect runs. The task gives the
        /// connection, which the caller keeps open.
        /// </summary>
        static Task<TcpClient> ServerThatNeverAnswersTheClose(out int port)
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            port = ((IPEndPoint)server.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                var connection = server.AcceptTcpClient();
                // Only this one connection is accepted; the open connection outlives the listener.
                server.Stop();
                var stream = connection.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string line, key = null;
                // The handshake request ends at the first blank line.
                while ((line = reader.ReadLine()) != "")
                    if (line.StartsWith("Sec-WebSocket-Key:"))
                        key = line.Substring(18).Trim();
                var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                var answer = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                stream.Write(answer, 0, answer.Length);
                // Nothing is read after the handshake, so the PC's close frame is never answered.
                return connection;
            });
        }

        [Fact]
        public void Connect_ThatIsRefusedAsksForAReconnect()
        {
            // Nothing listens on a free port, so every try is refused.
            var manager = new WebSocketManager($"ws://127.0.0.1:{TimerFormFixture.FreePort()}/");
            manager.OnDisconnected += (s, reason) => manager.Disconnect(true);
            // A refusal can come before Connect returns: each try must still ask for the next.
            for (int i = 0; i < 100; i++)
            {
                manager.Connect();
                Wait.Until(() => manager.ToReconnect, 5000, "a reconnect after try " + i);
            }
            manager.Dispose();
        }

        [Fact]
        public void Send_WhileTheSocketIsClosingGoesOutAfterTheNextConnect()
        {
            var closing = ServerThatNeverAnswersTheClose(out var port);
            var manager = new WebSocketManager($"ws://127.0.0.1:{port}/");
            manager.Connect();
            Wait.Until(() => manager.IsConnected);

            // Disconnect blocks for the close wait, so it runs on its own task.
            var disconnect = Task.Run(() => manager.Disconnect());
            // The pause makes Send land while the socket is still closing.
            System.Threading.Thread.Sleep(500);
            manager.Send("queued while closing");
            Assert.True(disconnect.Wait(15000), "Disconnect did not return");
            closing.Result.Close();

            port = TimerFormFixture.FreePort();
            var server = new WebSocketServer(IPAddress.Loopback, port);
            server.AddWebSocketService<Recorder>("/");
            server.Start();
            try
            {
                // The message queued during the close must go out on this new connection.
                manager.SetUrl($"ws://127.0.0.1:{port}/");
                manager.Connect();
                Wait.Until(() => { lock (Recorder.Received) return Recorder.Received.Contains("queued while closing"); }, 10000, "the queued message");
                manager.Dispose();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
