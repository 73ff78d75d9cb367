using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace ZalreTia.Tests
{
    /// <summary>
    /// A serial line made by socat: the program opens Device, the test is the card reader at the
    /// other end. Opening the device needs the modem-control shim (LD_PRELOAD, see the README).
    /// </summary>
    public class Pty : IDisposable
    {
        public readonly string Device;
        readonly string readerEnd;
        Process socat;

        public Pty(int number)
        {
            Device = "/dev/ttyUSB" + number;
            readerEnd = Path.Combine(Path.GetTempPath(), "zalretia-rf-" + number);
            Start();
        }

        public void Start()
        {
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Device} pty,raw,echo=0,link={readerEnd}") { UseShellExecute = false });
            Wait.Until(() => File.Exists(Device) && File.Exists(readerEnd), 10000, "socat's pty");
        }

        /// <summary>Ends socat (SIGTERM, so that it removes its links): the port goes away.</summary>
        public void Stop()
        {
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
            Wait.Until(() => !File.Exists(Device), 10000, "the pty gone");
        }

        public void Dispose() => Stop();

        /// <summary>Sends bytes from the card reader to the program.</summary>
        public void Write(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            using (var stream = new FileStream(readerEnd, FileMode.Open, FileAccess.Write))
                stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>A card as the reader sends it: STX, the 10 characters of the ID, CR LF, ETX.</summary>
        public static string Frame(string cardID) => "\x02" + cardID + "\r\n\x03";

        /// <summary>Collects what the program writes to the card reader, until socat ends.</summary>
        public Func<string> Collect()
        {
            var text = new StringBuilder();
            var stream = new FileStream(readerEnd, FileMode.Open, FileAccess.Read);
            new Thread(() =>
            {
                var buffer = new byte[256];
                try
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        lock (text) text.Append(Encoding.ASCII.GetString(buffer, 0, read));
                }
                catch (Exception)
                {
                    // the pty went away
                }
            }) { IsBackground = true }.Start();
            return () => { lock (text) return text.ToString(); };
        }
    }
}
