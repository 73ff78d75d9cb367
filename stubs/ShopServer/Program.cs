// Stand-in for the shop's server, which commands the PCs and is not rebuilt here.
// It listens at ws://127.0.0.1:PORT/ (PORT the first argument, 8765 by default), prints every
// message a PC sends, and sends every line typed on standard input, as it is, to every connected
// PC. It answers nothing by itself: the person running it types the server's answers.
using System;
using WebSocketSharp;
using WebSocketSharp.Server;

class PcSession : WebSocketBehavior
{
    protected override void OnOpen() => Console.WriteLine($"[connected] {ID}");
    protected override void OnMessage(MessageEventArgs e) => Console.WriteLine($"[{ID}] {e.Data}");
    protected override void OnClose(CloseEventArgs e) => Console.WriteLine($"[closed] {ID}");
}

static class Program
{
    static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        var server = new WebSocketServer(System.Net.IPAddress.Loopback, port);
        server.AddWebSocketService<PcSession>("/");
        server.Start();
        Console.WriteLine($"Listening at ws://127.0.0.1:{port}/ - type a JSON line to send it to every PC.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Length > 0)
                server.WebSocketServices["/"].Sessions.Broadcast(line);
        }
        server.Stop();
    }
}
