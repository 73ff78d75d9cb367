using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using WebSocketSharp;
using Newtonsoft.Json;

/// <summary>
/// WebSocket client with an outgoing message queue drained by a background task, and timed
/// reconnect and ping flags polled by the caller.
/// </summary>
public class WebSocketManager : IDisposable
{
    public event EventHandler OnConnected;
    public event EventHandler<string> OnMessageReceived;
    public event EventHandler<string> OnDisconnected;
    public event EventHandler<string> OnErrorOccurred;

    private WebSocket _ws;
    private string _url;
    // 재연결 상태
    private bool toReconnect = false;
    private long reconnectStartTime = 0;

    private long lastPingTime = 0;
    private Random random = new Random();
    #region Queue Send/Recv
    private readonly CancellationTokenSource _cts = new CancellationTokenSource();
    private ConcurrentQueue<string> queueToSend = null;
    private readonly Task _taskSendInQueue = null;
    private readonly Action<bool> _sendCompletedCallback = null;
    private volatile bool _isConnected = false; // MB Send/Recv Setting
    public bool IsConnected => _isConnected;
    private int _sending = 0;
    #endregion // Queue Send/Recv

    /// <summary>
    /// True only after a disconnect and once the scheduled reconnect time has passed; Connect
    /// clears it.
    /// </summary>
    public bool ToReconnect
    {
        get
        {
            if (toReconnect)
            {
                return reconnectStartTime <= DateTime.Now.Ticks;
            }
            return false;
        }
    }
    /// <summary>
    /// True when 30 s or more have passed since the last PING or LOGIN.
    /// </summary>
    public bool ToSendPing => DateTime.Now.Ticks - lastPingTime >= TimeSpan.FromSeconds(30).Ticks;
    public WebSocketManager()
    {
        #region Queue Send/Recv
        // queue
        if (queueToSend == null)
        {
            queueToSend = new ConcurrentQueue<string>();
        }
        // sendasync queue
        if (_sendCompletedCallback == null)
        {
            // Clearing _sending when SendAsync completes lets the next queued message go out,
            // keeping one send in flight.
            _sendCompletedCallback = (isSuccess) => 
            {
                System.Threading.Interlocked.Exchange(ref _sending, 0);
            };
        }
        // send&pop
        if (_taskSendInQueue == null)
        {
            // The drain task starts in the constructor and runs every 30 ms until Dispose cancels
            // it, even while disconnected.
            _taskSendInQueue = Task.Run(() =>
            {
                while (!_cts.Token.IsCancellationRequested)
                {
                    SendInQueue();
                    Thread.Sleep(30);
                }
            }, _cts.Token);
        }
        #endregion // Queue Send/Recv
    }
    public WebSocketManager(string url) : this()
    {
        _url = url;
    }
    public void SetUrl(string url)
    {
        if (IsConnected) throw new InvalidOperationException("이미 연결된 상태에서는 URL을 변경할 수 없습니다. 먼저 Disconnect()를 호출하세요.");
        _url = url;
    }
    public void Connect()
    {
        if (_ws != null)
        {
            Disconnect();
        }
        _ws = new WebSocket(_url);
        _ws.OnOpen += Ws_OnOpen;
        _ws.OnMessage += Ws_OnMessage;
        _ws.OnClose += Ws_OnClose;
        _ws.OnError += Ws_OnError;

        // Reconnect flags are cleared as soon as the attempt starts, not when it succeeds, and
        // before it can fail; a failure must call Disconnect to reschedule.
        toReconnect = false;
        reconnectStartTime = 0;

        _ws.ConnectAsync();
    }
    /// <summary>
    /// 웹소켓 연결을 중단한다.
    /// </summary>
    public void Disconnect(bool shouldReconnectImmediately = false)
    {
        if (_ws != null)
        {
            // Handlers are removed before Close so closing this socket raises no OnClose or
            // OnDisconnected.
            _ws.OnOpen -= Ws_OnOpen;
            _ws.OnMessage -= Ws_OnMessage;
            _ws.OnClose -= Ws_OnClose;
            _ws.OnError -= Ws_OnError;

            _ws.Close();
            _ws = null;
        }

        _isConnected = false;
        toReconnect = true;

        if (shouldReconnectImmediately)
        {
            reconnectStartTime = DateTime.Now.Ticks;
        }
        else
        {
            // Waits a random 5 to 15 whole seconds, which spreads out reconnects from many
            // machines.
            double randomSeconds = random.Next(5, 16); // 최대 15초 미만, 최소 5초 이상
            reconnectStartTime = DateTime.Now.Ticks + TimeSpan.FromSeconds(randomSeconds).Ticks;
        }
    }

    private void Ws_OnOpen(object sender, EventArgs e)
    {
        _isConnected = true;
        OnConnected?.Invoke(this, e);
    }

    private void Ws_OnMessage(object sender, MessageEventArgs e)
    {
        OnMessageReceived?.Invoke(this, e.Data);
    }

    private void Ws_OnClose(object sender, CloseEventArgs e)
    {
        _isConnected = false;
        OnDisconnected?.Invoke(this, e.Reason);
    }

    private void Ws_OnError(object sender, ErrorEventArgs e)
    {
        // IsAlive 정보가 현재 상태를 대변하지 못합니다. 이를 보완합니다.
        //* 연결이 실패하셨을 때는 이벤트에서 Connected 신호 대신 Error 신호만 나오는데, 그 때의 대응책이 되는 부분 입니다.
        if (_ws != null && _ws.IsAlive == false)
        {
            _isConnected = false;
        }
        OnErrorOccurred?.Invoke(this, e.Message);
    }

    /// <summary>
    /// send의 queue 사용 버전
    /// </summary>
    /// <param name="data"></param>
    public void Send(string data)
    {
        // Messages are queued even while disconnected and sent in order once connected.
        queueToSend.Enqueue(data);
    }

    /// <summary>
    /// SendAsync와 Queue를 이용, 한 번에 한 가지 메시지만 보낸다.
    /// </summary>
    public void SendInQueue()
    {
        // Disconnect may clear _ws at any moment, so this pass keeps the socket it started with.
        var ws = _ws;
        if (IsConnected == true && ws != null)
        {
            if (_sendCompletedCallback != null)
            {
                // Only one SendAsync runs at a time; if one is running this tick is skipped.
                if (System.Threading.Interlocked.CompareExchange(ref _sending, 1, 0) == 1) return;
                string text;
                if (queueToSend.TryPeek(out text))
                {
                    // A socket that has begun closing refuses the send: the message then stays
                    // first in the queue and the next send may start.
                    try
                    {
                        ws.SendAsync(text, _sendCompletedCallback);
                        queueToSend.TryDequeue(out text);
                    }
                    catch (InvalidOperationException)
                    {
                        System.Threading.Interlocked.Exchange(ref _sending, 0);
                    }
                }
                else
                {
                    System.Threading.Interlocked.Exchange(ref _sending, 0);
                }
            }
        }
    }

    public void SendPing(int remainingTime)
    {
        var pingMessage = new { action = "PING", ms = remainingTime };
        // A PING or LOGIN restarts the 30-second ping timer.
        lastPingTime = DateTime.Now.Ticks;
        Send(JsonConvert.SerializeObject(pingMessage));
    }

    public void SendLogin(string shop, int mid, int remainingTime)
    {
        var loginMessage = new { action = "LOGIN", shop_id = shop, machine_id = mid, ms = remainingTime };
        lastPingTime = DateTime.Now.Ticks;
        Send(JsonConvert.SerializeObject(loginMessage));
    }

    public void SendQueryCard(string card)
    {
        var queryMessage = new { action = "QUERY_CARD", card_id = card };
        Send(JsonConvert.SerializeObject(queryMessage));
    }

    public void SendTouchCard(string cardID, int time)
    {
        var touchMessage = new { action = "TOUCH_CARD", card_id = cardID, ms = time };
        Send(JsonConvert.SerializeObject(touchMessage));
    }

    public void SendPCStart(string cardID, int remainingTime)
    {
        var startMessage = new { action = "PC_START", card_id = cardID, ms = remainingTime };
        Send(JsonConvert.SerializeObject(startMessage));
    }

    public void SendPCStop(string cardID, int remainingTime)
    {
        var stopMessage = new { action = "PC_STOP", card_id = cardID, ms = remainingTime };
        Send(JsonConvert.SerializeObject(stopMessage));
    }
    
    public void Dispose()
    {
        // The drain task is cancelled and waited for before the socket is closed so no send
        // starts on a closed socket, and the task no longer reads the token when it is disposed.
        _cts.Cancel();
        Task.WaitAny(_taskSendInQueue);
        Disconnect();
        _cts.Dispose();
    }
}
