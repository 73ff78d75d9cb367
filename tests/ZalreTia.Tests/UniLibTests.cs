using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UniLib;
using Xunit;

namespace ZalreTia.Tests
{
    public class UniLibTests
    {
        [Fact]
        public void Md5Checksum_OfBytesAndOfAFile()
        {
            // The MD5 of "abc" is a fixed, known digest, so both the in-memory and the file path
            // must give exactly this string.
            var data = Encoding.ASCII.GetBytes("abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Checksum.FromMemory(data));
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, data);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Checksum.FromFile(path));
            File.Delete(path);
            // A file that is gone gives an empty string rather than an exception.
            Assert.Equal("", Md5Checksum.FromFile(path));
        }

        [Fact]
        public void NetClient_ConnectsSendsReceivesAndCloses()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new NetClient();
            var received = new List<string>();
            // The callback runs on the client's receive side, so the list is locked on both ends.
            client._ParseReceivedData = data => { lock (received) received.Add(data); };
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port).Wait();
            Assert.Equal(NetClient.ConnectState.Connected, client.State);

            using (var server = listener.AcceptTcpClient())
            using (var reader = new StreamReader(server.GetStream()))
            {
                client.Send("hello\n");
                Assert.Equal("hello", reader.ReadLine());
                client.Send(new Dictionary<string, object> { { "action", "PING" }, { "ms", 5 } });
                var line = JObject.Parse(reader.ReadLine());
                Assert.Equal("PING", (string)line["action"]);
                Assert.Equal(5, (int)line["ms"]);

                // "pong" and then a letter whose UTF-8 bytes arrive in two pieces.
                var answer = Encoding.UTF8.GetBytes("pong가");
                // "pong" is 4 UTF-8 bytes and the letter 3 more. Writing 5 cuts the letter after
                // its first byte, so the decoder must hold the partial bytes until the rest
                // arrives.
                server.GetStream().Write(answer, 0, 5);
                // The pause keeps the two writes from arriving as one read.
                Thread.Sleep(300);
                server.GetStream().Write(answer, 5, 2);
                Wait.Until(() => { lock (received) return string.Concat(received) == "pong가"; });

                // Connecting again replaces this connection, whose pending receive then ends.
                var second = new TcpListener(IPAddress.Loopback, 0);
                second.Start();
                client.Connect("127.0.0.1", ((IPEndPoint)second.LocalEndpoint).Port).Wait();
                using (var server2 = second.AcceptTcpClient())
                {
                    // This gives the old connection's receive time to end; the state must still
                    // show the new connection as connected.
                    Thread.Sleep(300);
                    Assert.Equal(NetClient.ConnectState.Connected, client.State);
                    server2.GetStream().Write(answer, 0, 4);
                    Wait.Until(() => { lock (received) return string.Concat(received) == "pong가pong"; });
                }
                second.Stop();
            }
            client.Close();
            Assert.Equal(NetClient.ConnectState.Disconnected, client.State);
            listener.Stop();
        }

        [Fact]
        public void TokSerialPort_BaudRateAndPortStepAndWrap()
        {
            var port = new TokSerialPort();
            // Each call steps to the next rate in the list.
            Assert.Equal(28800, port.UpdateBaudRate()); // from 19200
            port.BaudRate = 115200;
            // The highest rate wraps around to 300.
            Assert.Equal(300, port.UpdateBaudRate());
            port.BaudRate = 1234;
            // A rate not in the list also restarts at 300.
            Assert.Equal(300, port.UpdateBaudRate());

            var names = SerialPort.GetPortNames();
            port.ComPort = "no such port";
            // An unknown name moves to the first port, or stays as it is when the machine has
            // none.
            Assert.Equal(names.FirstOrDefault() ?? "no such port", port.UpdateComPort());
            if (names.Length > 1)
                Assert.Equal(names[1], port.UpdateComPort());
            port.ComPort = names.LastOrDefault() ?? "none";
            // The last port wraps to the first.
            Assert.Equal(names.FirstOrDefault() ?? "none", port.UpdateComPort());
        }
    }
}
