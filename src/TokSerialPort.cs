using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;

public class TokSerialPort : IDisposable
{
    // 가능한 COM 포트, BAUD Rate와 제어
    private List<int> baudRates = new List<int>
    {
       300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 28800, 38400, 57600, 115200
    };

    private List<string> comPorts = new List<string>();

    private string portStatus = "";
    public string PortStatus
    {
        get
        {
            return portStatus;
        }
        set
        {
            portStatus = value;
        }
    }

    // 시리얼 설정
    public string ComPort = "COM5";
    public int BaudRate = 19200;
    public int ReadTimeout = 10;
    public int WriteTimeout = 10;

    /// <summary>
    /// 시리얼포트 객체
    /// </summary>
    public SerialPort SerialPort = null;

    /// <summary>
    /// 시리얼포트 열림 상태 확인
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return (SerialPort != null && SerialPort.IsOpen);
        }
    }

    /// <summary>
    /// 시리얼포트 데이터 송수신에 사용되는 루프 스레드 옵션
    /// </summary>
    public enum LoopUpdateMethod
    {
        Threading,
    }
    /// <summary>
    /// Threading is the only mode, so OpenSerialPort always starts the read loop when the thread is
    /// not already alive.
    /// </summary>
    public LoopUpdateMethod UpdateMethod = LoopUpdateMethod.Threading;

    private string rawData = "Ready";

    //  Serial Data Go/Stop
    private Thread serialThread = null;
    private CancellationTokenSource cts = null;
    private volatile bool isRunning = false;
    private volatile bool isReconnecting = false;
    public bool IsRunning { get => isRunning; set => isRunning = value; }
    public string RawData { get => rawData; set => rawData = value; }
    public bool IsReconnecting => isReconnecting;


    public bool OpenPortOnStart = false;

    // 소멸자 관리 변수
    private bool disposedValue;

    public TokSerialPort()
    {
        PopulateComPorts();
        // OpenPortOnStart is still false while the constructor runs, so this branch never opens
        // the port here.
        if (OpenPortOnStart)
        {
            OpenSerialPort();
        }
    }
    /// <summary>
    /// 설정된 COM포트를 오픈한다. {ComPort, BaudRate}를 사용
    /// </summary>
    public virtual void OpenSerialPort()
    {
        try
        {
            // An already open port is closed first so that changed ComPort or BaudRate values take
            // effect on the new instance.
            if (SerialPort != null && SerialPort.IsOpen)
            {
                SerialPort.Close();
            }
            SerialPort = new SerialPort(ComPort, BaudRate);
            SerialPort.ReadTimeout = ReadTimeout;
            SerialPort.WriteTimeout = WriteTimeout;
            SerialPort.Open();
            portStatus = "Port Opened: " + ComPort;

            // The loop thread is started only once; on a reconnect the existing thread keeps
            // running and simply sees the port open again.
            if(UpdateMethod == LoopUpdateMethod.Threading)
            {
                if (serialThread == null || !serialThread.IsAlive)
                {
                    StartSerialThread();
                }
            }
        }
        catch (Exception ex)
        {
            portStatus = "Error Opening Port: " + ex.Message;
            Trace.WriteLine("Error 1: " + ex.Message);
        }
    }

    public void CloseSerialPort()
    {
        try
        {
            if (SerialPort != null)
            {
                if (SerialPort.IsOpen)
                {
                    SerialPort.Close();
                }
                SerialPort.Dispose();
                SerialPort = null;
            }
            portStatus = "Port Closed";

        }
        catch (Exception ex)
        {
            Trace.WriteLine("Error 2B: " + ex.Message);
        }
    }

    public void StartSerialThread()
    {
        try
        {
            // Stopping first guarantees only one loop thread and one token source exist at a time.
            // The stop also closes the port, so a port that is already open is set aside meanwhile.
            var openPort = SerialPort;
            SerialPort = null;
            StopSerialThread();
            SerialPort = openPort;
            cts = new CancellationTokenSource();
            isRunning = true;
            serialThread = new Thread(SerialThreadLoop) { IsBackground = true };
            serialThread.Start();
            Trace.WriteLine("Serial thread started!");
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Error 3: " + ex.Message);
        }
    }

    private void SerialThreadLoop()
    {
        while (isRunning && cts != null && !cts.Token.IsCancellationRequested)
        {
            GenericSerialLoop();
            try
            {
                // A 30 ms pause between reads; together with the 10 ms read timeout this sets the
                // polling rate.
                Thread.Sleep(30);
            }
            catch (ThreadInterruptedException)
            {
                break;
            }
        }
        Trace.WriteLine("Ending Thread!");
    }

    public void StopSerialThread()
    {
        isRunning = false;
        isReconnecting = false;

        if (cts != null)
        {
            cts.Cancel();
        }

        if (serialThread != null && serialThread.IsAlive)
        {
            // Thread 종료 대기
            if (!serialThread.Join(1500))
            {
                serialThread.Interrupt();
                if (!serialThread.Join(500))
                    throw new InvalidOperationException("RF 수신 스레드가 종료되지 않았습니다.");
            }
            serialThread = null;
        }

        if (cts != null)
        {
            cts.Dispose();
            cts = null;
        }

        // The port is closed only after the thread has ended, so the loop never reads from a
        // disposed port.
        CloseSerialPort();

        portStatus = "Ended Serial Loop Thread";
        Trace.WriteLine("Ended Serial Loop Thread!");
    }

    public void SendSerialDataAsLine(string data)
    {
        try
        {
            if (SerialPort != null && SerialPort.IsOpen)
            {
                SerialPort.WriteLine(data);
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Send Error: " + ex.Message);
        }
    }

    /// <summary>
    /// 비동기 방식 바이트 단위 데이터 송신
    /// </summary>
    public bool SendSerialData()
    {
        // Returns false without writing when nothing is buffered.
        if (m_iSizeWrite <= 0) return false;
        try
        {
            if (SerialPort != null && SerialPort.IsOpen)
            {
                lock (writeLock)
                {
                    SerialPort.Write(m_bufWrite, 0, m_iSizeWrite);
                    // The whole buffer is written in one call, so the size is reset to zero rather
                    // than shifted.
                    m_iSizeWrite = 0;
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Send Error: " + ex.Message);
        }
        return false;
    }

    private void GenericSerialLoop()
    {
        try
        {
            if (SerialPort != null && SerialPort.IsOpen)
            {
                // 버퍼가 가득 찼으면 처리되지 않은 데이터를 버린다
                if (m_iSizeRead < 0 || m_iSizeRead >= BUFFER_SIZE)
                {
                    m_iSizeRead = 0;
                }
                // Reads only into the space left, e.g. 4096 - 100 buffered = 3996 bytes, so the
                // copy below never overruns m_bufRead.
                int freeSize = BUFFER_SIZE - m_iSizeRead;

                // 데이터 수신
                byte[] tempBuf = new byte[freeSize];
                int bytesRead = SerialPort.Read(tempBuf, 0, freeSize);

                // 읽은 데이터를 버퍼 끝에 추가
                if (bytesRead > 0)
                {
                    for (int i = 0; i < bytesRead; i++)
                    {
                        m_bufRead[m_iSizeRead + i] = tempBuf[i];
                    }
                    m_iSizeRead += bytesRead;

                    // 수신 데이터 파싱
                    ParseSerialData();
                }
            }
            else if (!isReconnecting && isRunning)
            {
                // 포트가 닫혔는데 루프는 도는 모호한 상황 처리
                TryReconnect();
            }
        }
        catch (TimeoutException)
        {
            // 직렬포트 특성상 타임아웃(Read에 걸리는 시간)은 정상 상황일 수 있음.
        }
        catch (Exception ex)
        {
            Trace.WriteLine("시리얼 통신 예외 발생 (포트 손실 감지): " + ex.Message);
            CloseSerialPort();
            // Runs on the loop thread and blocks it until the port comes back or the loop is
            // stopped.
            TryReconnect();
        }
    }

    private void TryReconnect()
    {
        // The flag keeps a second reconnect from starting while one is already waiting.
        if (isReconnecting || !isRunning) return;
        isReconnecting = true;
        portStatus = $"Reconnecting to {ComPort}...";
        Trace.WriteLine($"[{ComPort}] 포트 해제 감지. 재연결 대기 시작...");

        while (isRunning && (cts == null || !cts.Token.IsCancellationRequested))
        {
            try
            {
                // 재연결 전 포트 제거/재설치 여부 확인
                if (Array.Exists(SerialPort.GetPortNames(), p => p.Equals(ComPort, StringComparison.OrdinalIgnoreCase)))
                {
                    Trace.WriteLine($"[{ComPort}] 포트 다시 감지됨! 재연결 시도 중...");
                    OpenSerialPort();

                    if (SerialPort != null && SerialPort.IsOpen)
                    {
                        Trace.WriteLine($"[{ComPort}] 재연결 성공!");
                        portStatus = $"Reconnected: {ComPort}";
                        break; // 내부 대기 루프 탈출
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("재연결 시도 중 예외 발생: " + ex.Message);
            }

            // 1초 대기 후 반복
            try { Thread.Sleep(1000); }
            catch (ThreadInterruptedException) { break; }
        }

        isReconnecting = false;
    }

    /// <summary>
    /// Override point, called after each successful read, to consume frames from m_bufRead and
    /// shift out used bytes.
    /// </summary>
    protected virtual void ParseSerialData() { }

    /// <summary>
    /// 시스템 상의 COM포트 목록을 { comPorts }에 할당
    /// </summary>
    public void PopulateComPorts()
    {
        comPorts.Clear();
        string[] systemComPorts = SerialPort.GetPortNames();
        foreach (var port in systemComPorts)
        {
            comPorts.Add(port);
        }
        portStatus = "ComPort list population complete";
    }

    public string UpdateComPort()
    {
        if (SerialPort != null && SerialPort.IsOpen)
        {
            CloseSerialPort();
        }
        int iCom = comPorts.IndexOf(ComPort);
        // Cycles to the next detected port and wraps to the first; an unknown or last entry also
        // goes back to the first.
        if (iCom >= 0 && iCom + 1 < comPorts.Count)
        {
            ComPort = comPorts[iCom + 1];
        }
        else if (comPorts.Count > 0)
        {
            ComPort = comPorts[0];
        }
        portStatus = "ComPort set to: " + ComPort;
        return ComPort;
    }

    public int UpdateBaudRate()
    {
        if (SerialPort != null && SerialPort.IsOpen)
        {
            CloseSerialPort();
        }
        int iRate = baudRates.IndexOf(BaudRate);
        // Steps through baudRates and wraps, e.g. 115200 goes back to 300; a rate not in the list
        // also restarts at 300.
        if (iRate >= 0 && iRate + 1 < baudRates.Count)
        {
            BaudRate = baudRates[iRate + 1];
        }
        else if (baudRates.Count > 0)
        {
            BaudRate = baudRates[0];
        }
        portStatus = "BaudRate set to: " + BaudRate.ToString();
        return BaudRate;
    }

    #region Methods

    // - - - - - Buffer Send/Recv ------------
    protected const int BUFFER_SIZE = 4096;
    protected int m_iSizeRead = 0;
    protected int m_iSizeWrite = 0;
    protected object writeLock = new object();
    // recv
    protected byte[] m_bufRead = new byte[BUFFER_SIZE];
    // send
    protected byte[] m_bufWrite = new byte[BUFFER_SIZE];

    protected virtual void SendBlock(int bytes) { }


    /// <summary>
    /// The thread and port are released only on an explicit Dispose; the finalizer path touches no
    /// managed objects.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                StopSerialThread();
            }

            disposedValue = true;
        }
    }
    ~TokSerialPort()
    {
        Dispose(disposing: false);
    }
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion //
}
