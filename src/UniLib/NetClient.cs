using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices.ComTypes;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace UniLib
{
    public class NetClient : SharedObject, IDisposable
    {
        private Socket _clientSocket;
        /// <summary>
        /// Connecting is reported whenever a connect is running, even if the socket already exists.
        /// </summary>
        public ConnectState State
        {
            get
            {
                if (_clientSocket == null)
                    return ConnectState.Disconnected;
                if (isConnecting)
                    return ConnectState.Connecting;
                if (_clientSocket.Connected)
                    return ConnectState.Connected;
                return ConnectState.Disconnected;
            }
        }
        private bool isConnecting = false;
        public enum ConnectState
        {
            Disconnected,
            Connecting,
            Connected
        }

        public delegate void ParseReceivedDataFunc(string data);
        public ParseReceivedDataFunc _ParseReceivedData;

        // 수신 버퍼
        private byte[] _receiveBuffer = new byte[1024*16];
        // Keeps the first bytes of a character split between two receives until the rest come.
        private Decoder _decoder;

        protected string _receivedData = string.Empty;

        public NetClient()
        {
            _ParseReceivedData = ParseReceivedData;
        }

        async public Task Connect(string hostname, int serverPort)
        {
            try
            {
                // A socket left from an earlier Connect is closed before it is replaced.
                Close();
                _decoder = Encoding.UTF8.GetDecoder();
                // Create a TCP/IP socket.
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _clientSocket.NoDelay = true; // 네이글 알고리즘 비활성화. 싱글/비동기 혼합 간에는 관계없으나 비동기 단일 처리인 경우 짧은 데이터가 로컬 큐에 머물 수 있으므로 사용
                Trace.WriteLine("Connecting to server......");
                // Set before the connect starts and cleared in finally, so State reads Connecting
                // for the whole attempt.
                isConnecting = true;

                Task connectTask = _clientSocket.ConnectAsync(hostname, serverPort);
                // Waits at most 30 s; after a timeout the socket is left open and not closed here.
                Task timeoutTask = Task.Delay(30000);
                Task firstCompletedTask = await Task.WhenAny(connectTask, timeoutTask);
                if (firstCompletedTask == timeoutTask)
                {
                    Trace.WriteLine("Failed to connect to server [TIMEOUT]");
                    // 접속 시도에 대한 응답을 30초 동안 대기
                    return;
                }
                // Awaiting the finished connect rethrows its error so the SocketException handler
                // runs.
                await connectTask.ConfigureAwait(continueOnCapturedContext: false);
                Connected();
                return;
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Socket error during connect: " + ex.Message);
                Close(); // socket.Close();
                return;
            }
            finally
            {
                isConnecting = false;
            }
        }

        /// <summary>
        /// 포트가 연결되었을 때 초기화 작업 실행
        /// </summary>
        protected virtual void Connected()
        {
            Trace.WriteLine("Connected to server.");
            // Receiving starts as soon as the connection opens; derived classes may add their own
            // setup after this.
            BeginReceive();
            // 초기화 작업을 진행할 포트의 응답 대기
            Thread.Sleep(30);
        }

        /// <summary>
        /// GUI Thread와 분리된 비동기 Data Receive 시작
        /// </summary>
        private void BeginReceive()
        {
            try
            {
                // Begin receiving the data
                _clientSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None,
                    new AsyncCallback(ReceiveCallback), _clientSocket);
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error starting receive: " + ex.Message);
                Close(); // socket.Close();
            }
        }

        /// <summary>
        /// BeginReceive에서 비동기 처리한 데이터의 처리. GUI Thread와는 별개
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            // A callback that arrives after Close set the socket to null, or for a socket that a
            // later Connect replaced, is ignored; the lock lets a Close that is under way finish.
            Lock();
            bool stale = State == ConnectState.Disconnected || ar.AsyncState != _clientSocket;
            Unlock();
            if (stale)
            {
                return;
            }
            Socket socket = (Socket)ar.AsyncState;
            try
            {
                // 비동기 데이터 수신
                int bytesRead = socket.EndReceive(ar);
                if (bytesRead > 0)
                {
                    // Convert received bytes to string
                    char[] chars = new char[_decoder.GetCharCount(_receiveBuffer, 0, bytesRead)];
                    _decoder.GetChars(_receiveBuffer, 0, bytesRead, chars, 0);
                    string data = new string(chars);
                    Trace.WriteLine("Received: " + data);

                    if (_ParseReceivedData != null)
                    {
                        _ParseReceivedData(data);
                    }

                    // Continue receiving
                    BeginReceive();
                }
                else
                {
                    // The server has disconnected
                    Trace.WriteLine("Server disconnected.");
                    Close(); // socket.Close();
                }
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during receive: " + ex.Message);
                Close(); // socket.Close();
            }
            catch (ObjectDisposedException)
            {
                // Close disposed the socket while this callback ran.
            }
        }

        /// <summary>
        /// 객체 보호(Lock) 상태에서 서버로 데이터를 비동기 송신한다.
        /// </summary>
        /// <param name="data"></param>
        public void Send(string data)
        {
            // The lock keeps concurrent senders from interleaving BeginSend calls or racing with a
            // null socket.
            Lock();
            try
            {
                // Send data to server
                if (_clientSocket != null && _clientSocket.Connected)
                {
                    byte[] sendBuffer = Encoding.UTF8.GetBytes(data);
                    try
                    {
                        _clientSocket.BeginSend(sendBuffer, 0, sendBuffer.Length, SocketFlags.None,
                                new AsyncCallback(SendCallback), _clientSocket);
                    }
                    catch (SocketException ex)
                    {
                        Trace.WriteLine("Error starting send: " + ex.Message);
                        Close(); // socket.Close();
                    }
                }
                else
                {
                    Trace.WriteLine("Not connected to server.");
                }
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during send: " + ex.Message);
                return;
            }
            finally
            {
                Unlock();
            }
        }
        public void Send(Dictionary<string, object> data)
        {
            if (data == null || data.Count == 0)
            {
                Trace.WriteLine("No data to send.");
                return;
            }
            try
            {
                // Convert dictionary to JSON
                string serializedData = Newtonsoft.Json.JsonConvert.SerializeObject(data);

                // Send data to server
                Send(serializedData + "\n");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error serializing data: " + ex.Message);
            }
        }

        /// <summary>
        /// send에서 BeginSend했을 때 전송이 끝나면 여기서 처리. GUI Thread와는 별개
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            Socket socket = (Socket)ar.AsyncState;

            try
            {
                // Complete sending the data
                int bytesSent = socket.EndSend(ar);
                Trace.WriteLine(string.Format("Sent {0} bytes.", bytesSent));
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during send: " + ex.Message);
                Close(); // socket.Close();
            }
            catch (ObjectDisposedException)
            {
                // Close disposed the socket while the send was pending.
            }
        }

        public virtual void Close()
        {
            // Holds Send's lock, so the socket is not closed between Send's check and its BeginSend.
            Lock();
            try
            {
                // Shutdown runs only on a connected socket; the socket is still disposed and
                // cleared in either case.
                if (_clientSocket != null && _clientSocket.Connected)
                {
                    _clientSocket.Shutdown(SocketShutdown.Both);
                    _clientSocket.Close();
                }
                _clientSocket?.Dispose();
                _clientSocket = null;
                Trace.WriteLine("Client closed.");
            }
            catch (SocketException ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Unlock();
            }
        }

        public void Dispose()
        {
            Close();
        }

        private static void ParseReceivedData(string data)
        {
        }
    }
}
