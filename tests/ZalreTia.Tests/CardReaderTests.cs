using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace ZalreTia.Tests
{
    /// <summary>
    /// Sharing the TimerForm collection keeps these tests from running in parallel with
    /// TimerFormTests on the same fixture.
    /// </summary>
    [Collection("TimerForm")]
    public class CardReaderTests
    {
        const string NotConnected = "서버에 연결되어 있지 않습니다. 카드 인식 데이터를 전송할 수 없습니다.";

        readonly TimerFormFixture f;

        public CardReaderTests(TimerFormFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Only messages after the mark count, so card reads from earlier tests never show up here.
        /// </summary>
        string[] QueriedCards(int mark) => f.ReceivedSince(mark).Where(m => (string)m["action"] == "QUERY_CARD").Select(m => (string)m["card_id"]).ToArray();

        [Fact]
        public void CardRead_ReachesTheServerOnceEachAfterStrayBytesAndInPieces()
        {
            var mark = f.Mark();
            f.Reader.Write(Pty.Frame("0012345678"));
            Assert.Equal("0012345678", (string)f.WaitFor("QUERY_CARD", mark)["card_id"]);

            mark = f.Mark();
            // Stray bytes, a lone \x02 and partial digits come before a whole frame. Only
            // 0000000001 may be reported from them.
            f.Reader.Write("xy\x02" + "12" + Pty.Frame("0000000001"));
            var frame = Pty.Frame("0000000002");
            // A frame split after 6 characters, with a 300 ms gap, must be joined rather than
            // dropped or reported twice.
            f.Reader.Write(frame.Substring(0, 6));
            Thread.Sleep(300);
            f.Reader.Write(frame.Substring(6));
            Wait.Until(() => QueriedCards(mark).Contains("0000000002"));
            // The extra wait lets any duplicate or stray query arrive before the exact comparison.
            Thread.Sleep(500);
            Assert.Equal(new[] { "0000000001", "0000000002" }, QueriedCards(mark));
        }

        [Fact]
        public void CardRead_WhileDisconnectedShowsTheStatusAndSendsNothing()
        {
            var mark = f.Mark();
            var statusMark = f.StatusMark();
            f.DropConnections();
            f.WaitForStatus("서버 연결 종료", statusMark);
            f.Reader.Write(Pty.Frame("0099999999"));
            // The disconnected status must appear for the card read.
            f.WaitForStatus(NotConnected, statusMark);
            f.WaitFor("LOGIN", mark, 30000);
            // The wait after the new LOGIN shows the card was not held back and sent once the
            // connection returned.
            Thread.Sleep(500);
            Assert.Empty(QueriedCards(mark));
        }

        [Fact]
        public void CardReader_ReopensThePortWhenItComesBack()
        {
            f.Reader.Stop();
            // The port stays gone long enough for the reader to notice before it comes back.
            Thread.Sleep(1500);
            f.Reader.Start();
            var mark = f.Mark();
            // The frame is written again on each try, because frames written before the port
            // reopens are lost.
            Wait.Until(() =>
            {
                f.Reader.Write(Pty.Frame("0000000003"));
                Thread.Sleep(1000);
                return QueriedCards(mark).Contains("0000000003");
            }, 20000, "a card after the port came back");
        }

        [Fact]
        public void TokSerialRF_SendsItsInitCommandsOnOpeningAndQueuedCommandsOldestFirst()
        {
            using (var pty = new Pty(92))
            {
                var written = pty.Collect();
                var reader = new TokSerialRF { ComPort = pty.Device };
                try
                {
                    // The port is open, and its init commands sent once, when opening returns.
                    reader.OpenSerialPort();
                    Assert.True(reader.IsOpen);
                    Thread.Sleep(500);
                    Assert.Equal("k!ME{d}{e}{E}", written());
                    var before = written();

                    reader.StopSerialThread();
                    // With the serial thread stopped, the command must not be written yet.
                    reader.SendOutputBOn(); // the port is closed: it stays queued
                    Thread.Sleep(300);
                    Assert.Equal(before, written());

                    // The commands sent on opening each send the oldest queued bytes first.
                    reader.OpenSerialPort();
                    Wait.Until(() => written().StartsWith(before + "{B}{d}"), 10000, "the queued command first", written);

                    // The port comes back but fails to open for a while: the failed tries queue
                    // nothing, so it gets only its own commands once it opens.
                    pty.Stop();
                    // A plain file at the device path makes each open attempt fail for the 2.5
                    // seconds.
                    File.Create(pty.Device).Dispose();
                    Thread.Sleep(2500);
                    File.Delete(pty.Device);
                    pty.Start();
                    written = pty.Collect();
                    // 9 is the length of "{d}{e}{E}".
                    Wait.Until(() => written().Length >= 9, 10000, "the commands after reopening", written);
                    Thread.Sleep(500);
                    Assert.Equal("{d}{e}{E}", written());

                    // More commands than the buffer holds while the port is closed.
                    reader.StopSerialThread();
                    // 1500 commands exceed the buffer. Only that commands still go out afterwards
                    // is checked, not how many.
                    for (int i = 0; i < 1500; i++)
                        reader.SendOutputAOn();
                    reader.OpenSerialPort();
                    Wait.Until(() => written().StartsWith("{d}{e}{E}{A}"), 10000, "a command after the full buffer", written);
                }
                finally
                {
                    reader.Dispose();
                }
            }
        }
    }
}
