// Stand-in for the time API the game checks its clock against: a small HTTP server on 127.0.0.1 that answers every
// request with {"data":{"t":"<milliseconds since the epoch>"}}, from this machine's clock plus the seconds in the
// TIME_SERVER_SKEW setting. The host points every WWW address at it.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Host
{
    public static class TimeServer
    {
        static TcpListener listener;

        public static int Port { get; private set; }

        public static void Start()
        {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            UnityEngine.WWW.redirect = url => $"http://127.0.0.1:{Port}/" + new Uri(url).PathAndQuery.TrimStart('/');
            new Thread(Serve) { IsBackground = true, Name = "time server" }.Start();
        }

        static void Serve()
        {
            while (true)
            {
                using TcpClient client = listener.AcceptTcpClient();
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
                    double.TryParse(Environment.GetEnvironmentVariable("TIME_SERVER_SKEW"), NumberStyles.Float, CultureInfo.InvariantCulture, out double skew);
                    long ms = DateTimeOffset.UtcNow.AddSeconds(skew).ToUnixTimeMilliseconds();
                    byte[] body = Encoding.UTF8.GetBytes("{\"data\":{\"t\":\"" + ms + "\"}}");
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }
    }
}
