using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using UniLib;

/// <summary>
/// Reader protocol: incoming frames are 14 bytes, STX + 10 ASCII ID bytes + CR LF + ETX; outputs
/// are driven by short ASCII commands.
/// </summary>
public class TokSerialRF : TokSerialPort
{
    private const byte STX = 0x02;
    private const byte ETX = 0x03;

    // 시리얼 포트
    bool m_bInitialized = false;
    bool m_bTest;
    public TokSerialRF()
    {
        ComPort = "COM3";
    }
    public TokSerialRF(string comPort, int baudRate)
    {
        ComPort = comPort;
        BaudRate = baudRate;
    }

    public override void OpenSerialPort()
    {
        base.OpenSerialPort();
        // No init commands are queued when the base open failed, whether or not the loop runs.
        if (!IsOpen)
        {
            return;
        }

        // 초기화
        if (!m_bInitialized)
        {
            // 리더기 통신 초기화
            lock (writeLock)
            {
                m_bufWrite[0] = (byte)'k';
                m_bufWrite[1] = (byte)'!';
                m_bufWrite[2] = (byte)'M';
                m_bufWrite[3] = (byte)'E';
                m_iSizeWrite = 4;
            }

            // SendSerialData writes the whole buffer and clears it, so the init bytes go out
            // before the output commands are appended.
            if (SendSerialData())
            {
                m_bInitialized = true;
            }
        }

        // 초기화
        SendOutputDOff();
        SendOutputEOff();

        // RF IN ON (center)
        SendOutputEOn();
        // Flushes up to one more queued 3-byte command if any is left.
        SendBlock(3);
    }
    protected override void ParseSerialData()
    {
        // Handles at most 10 steps per read so one call cannot loop for long; leftover bytes stay
        // for the next read.
        for (int iLoop = 0; m_iSizeRead >= 14 && iLoop < 10; iLoop++)
        {
            // A full frame needs 14 bytes, e.g. STX at 0, the ID at 1..10, CR at 11, LF at 12, ETX
            // at 13.
            if (m_bufRead[0] == STX && m_bufRead[11] == '\r' && m_bufRead[12] == '\n' && m_bufRead[13] == ETX)
            {
                // STX 와 ETX 데이터를 무시하고 10바이트만 유효하다.
                string str = Encoding.ASCII.GetString(m_bufRead, 1, 10);
                // IDs are queued for the main logic instead of raising an event on this serial
                // thread.
                Singleton<RFReader>.Instance.Enqueue(str); // 여기서 이벤트 대신 저장하고, 내부 로직에서 확인

                Trace.WriteLine($"읽은 데이터: {str}");
                ShiftReadBuffer(14);
            }
            else
            {
                // On a mismatch one byte is dropped so the scan can resync on the next STX.
                ShiftReadBuffer(1);
            }
        }
    }

    private bool ShiftReadBuffer(int iShift)
    {
        Trace.WriteLine("Shift << " + iShift.ToString());
        string debugStr = "Shift PREV: ";
        for (int iLoop = 0; iLoop < m_iSizeRead; iLoop++)
        {
            debugStr += ((char)m_bufRead[iLoop]).ToString();
        }
        Trace.WriteLine(debugStr);
        // Dropping as many or more bytes than are buffered just empties the buffer.
        if (m_iSizeRead <= iShift)
        {
            m_iSizeRead = 0;
            debugStr = "Shift ERROR 1: ";
            for (int iLoop = 0; iLoop < m_iSizeRead; iLoop++)
            {
                debugStr += ((char)m_bufRead[iLoop]).ToString();
            }
            Trace.WriteLine(debugStr);
            return true;
        }
        if (m_iSizeRead < 1)
        {
            m_iSizeRead = 0;
            debugStr = "Shift ERROR 2: ";
            for (int iLoop = 0; iLoop < m_iSizeRead; iLoop++)
            {
                debugStr += ((char)m_bufRead[iLoop]).ToString();
            }
            Trace.WriteLine(debugStr);
            return false;
        }

        // A shift below 1 means skip ahead to the next '(' byte; with none found the buffer is
        // cleared.
        if (iShift < 1)
        {
            for (int iLoop = 1; iLoop < m_iSizeRead; iLoop++)
            {
                if (m_bufRead[iLoop] == 0x28)//'('
                {
                    iShift = iLoop;
                    break;
                }
            }
            if (iShift < 1)
            {
                m_iSizeRead = 0;
                debugStr = "Shift ERROR 3: ";
                for (int iLoop = 0; iLoop < m_iSizeRead; iLoop++)
                {
                    debugStr += ((char)m_bufRead[iLoop]).ToString();
                }
                Trace.WriteLine(debugStr);
                return false;
            }
        }

        // Moves the remaining bytes to the front, e.g. 20 bytes shifted by 14 leaves 6 at index 0.
        for (int iLoop = 0; iLoop < m_iSizeRead - iShift; iLoop++)
        {
            m_bufRead[iLoop] = m_bufRead[iLoop + iShift];
        }
        m_iSizeRead -= iShift;

        debugStr = "Shift NEXT: ";
        for (int iLoop = 0; iLoop < m_iSizeRead; iLoop++)
        {
            debugStr += ((char)m_bufRead[iLoop]).ToString();
        }
        Trace.WriteLine(debugStr);
        return true;
    }
    /// <summary>
    /// Each command is appended after any bytes still pending and then only its own length is
    /// flushed from the front.
    /// </summary>
    public bool SendOutputAccept()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'l';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);

        return true;
    }
    public bool SendOutputReject()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'O';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }
    public bool SendOutputBillOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'D';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }
    public bool SendOutputBillOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'E';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }
    public bool SendOutputAOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'A';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputBOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputCOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'C';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputDOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'D';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputEOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'E';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputAOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'a';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputBOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'b';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputCOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'c';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputDOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'d';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
    public bool SendOutputEOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'e';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    /// <summary>
    /// Sends the first bytes of the write buffer and shifts the rest forward; nothing is sent if
    /// fewer bytes are pending.
    /// </summary>
    protected override void SendBlock(int bytes)
    {
        // 유효한 시리얼포트가 아니면 NG
        if (SerialPort == null || !SerialPort.IsOpen)
        {
            // Commands stay queued while the port is closed until no other command fits; then
            // the one just added is dropped, so the buffer never overflows.
            lock (writeLock)
            {
                if (m_iSizeWrite > BUFFER_SIZE - 4) m_iSizeWrite -= bytes;
            }
            return;
        }
        if (m_iSizeWrite >= bytes)
        {
            #region ASYNC
            lock (writeLock)
            {
                SerialPort.Write(m_bufWrite, 0, bytes);
                // Shifting keeps later queued commands, e.g. 7 pending minus 3 sent leaves 4 at
                // the start.
                for (int iLoop = 0; iLoop < m_iSizeWrite - bytes; iLoop++)
                {
                    m_bufWrite[iLoop] = m_bufWrite[iLoop + bytes];
                }
                m_iSizeWrite -= bytes;
            }
            #endregion // ASYNC
        }
    }
}
