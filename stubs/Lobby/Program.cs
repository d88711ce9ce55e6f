// Stand-in for the game's lobby server, which cannot be had: a small HTTP server on 127.0.0.1.
// A PUT stores its body; a POST to /GetServers answers with what is stored. Anything else is 404.
// Start: dotnet run --project stubs/Lobby -- PORT   (the port defaults to 7778)
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Lobby
{
    public sealed class LobbyServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        byte[] stored = new byte[0];

        public LobbyServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            byte[] answer = new byte[0];
            if (request.HttpMethod == "PUT")
            {
                using var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                lock (listener) stored = body.ToArray();
            }
            else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/GetServers")
            {
                lock (listener) answer = stored;
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " -> " + context.Response.StatusCode);
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7778;
            using var server = new LobbyServer(port);
            server.Start();
            Console.WriteLine("lobby stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
