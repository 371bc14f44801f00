// Stands in for the SMS (and instant message) gateway that the program's messaging classes (src/Class/SENDSMS*.cs,
// SENDSPOINT.cs …) call over HTTP. The address they call is the SMSAPI of the AUTO_ConfigApi row that CALLSMSAPI
// returns, with @MobileNo and @Message filled in, e.g. http://127.0.0.1:8085/send?mobile=@MobileNo&text=@Message.
// This small HTTP server listens on 127.0.0.1, records every request it receives (address, decoded query, body)
// and answers 200 "OK". A request for another host (an absolute address, as a client sends to a proxy) is
// recorded too but answered 502: the stand-in is no way out to the internet.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace SmsGateway
{
    /// <summary>One request that reached the gateway.</summary>
    public class Received
    {
        public string Method, Target;
        public NameValueCollection Query;
        public byte[] Body;
        public bool Foreign;

        public override string ToString()
        {
            var sb = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Method + " " + Target);
            foreach (string key in Query.AllKeys) sb.Append("\n  ").Append(key).Append(" = ").Append(Query[key]);
            if (Body.Length > 0) sb.Append("\n  (body: ").Append(Body.Length).Append(" bytes)");
            return sb.ToString();
        }
    }

    public sealed class Gateway : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<Received> received = new List<Received>();

        /// <summary>Called for each request as it is recorded.</summary>
        public Action<Received> Recorded;

        /// <summary>Listens on 127.0.0.1 at that port (0: a free one).</summary>
        public Gateway(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        /// <summary>The gateway's own address, ending in "/".</summary>
        public string Address => "http://127.0.0.1:" + Port + "/";

        /// <summary>The requests received so far, oldest first.</summary>
        public Received[] Messages { get { lock (received) return received.ToArray(); } }

        public void Clear() { lock (received) received.Clear(); }

        public void Dispose() { listener.Stop(); }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 10000;
                    string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] line = head[0].Split(' ');
                    var headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
                    for (int i = 1; i < head.Length; i++)
                    {
                        int colon = head[i].IndexOf(':');
                        if (colon > 0) headers[head[i].Substring(0, colon).Trim()] = head[i].Substring(colon + 1).Trim();
                    }
                    if (string.Equals(headers["Expect"], "100-continue", StringComparison.OrdinalIgnoreCase)) Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    var message = new Received { Method = line[0], Target = line[1], Body = ReadBody(stream, headers) };
                    message.Foreign = message.Target.StartsWith("http", StringComparison.OrdinalIgnoreCase)
                        && !message.Target.StartsWith(Address.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
                    int q = message.Target.IndexOf('?');
                    message.Query = HttpUtility.ParseQueryString(q < 0 ? "" : message.Target.Substring(q + 1), Encoding.UTF8);
                    lock (received) received.Add(message);
                    Recorded?.Invoke(message);
                    Write(stream, message.Foreign
                        ? "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"
                        : "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
                }
            }
            catch (Exception)
            {
                // A client that went away or sent no request: nothing to record.
            }
        }

        private static string ReadHead(Stream stream)
        {
            var bytes = new List<byte>();
            while (bytes.Count < 4 || bytes[bytes.Count - 4] != '\r' || bytes[bytes.Count - 3] != '\n' || bytes[bytes.Count - 2] != '\r' || bytes[bytes.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                bytes.Add((byte)b);
            }
            return Encoding.ASCII.GetString(bytes.ToArray(), 0, bytes.Count - 4);
        }

        private static byte[] ReadBody(Stream stream, NameValueCollection headers)
        {
            var body = new MemoryStream();
            if (string.Equals(headers["Transfer-Encoding"], "chunked", StringComparison.OrdinalIgnoreCase))
            {
                int size;
                while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0)
                {
                    Copy(stream, body, size);
                    ReadLine(stream);
                }
                ReadLine(stream);
            }
            else if (headers["Content-Length"] != null)
            {
                Copy(stream, body, int.Parse(headers["Content-Length"]));
            }
            return body.ToArray();
        }

        private static string ReadLine(Stream stream)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
            return sb.ToString();
        }

        private static void Copy(Stream from, Stream to, int count)
        {
            var buffer = new byte[8192];
            while (count > 0)
            {
                int n = from.Read(buffer, 0, Math.Min(buffer.Length, count));
                if (n <= 0) throw new EndOfStreamException();
                to.Write(buffer, 0, n);
                count -= n;
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public static class Program
    {
        /// <summary>SmsGateway.exe [port] [log file]: runs until stopped, printing (and appending to the log) each message.</summary>
        public static void Main(string[] args)
        {
            string log = args.Length > 1 ? args[1] : null;
            var gateway = new Gateway(args.Length > 0 ? int.Parse(args[0]) : 8085);
            gateway.Recorded = m =>
            {
                lock (gateway)
                {
                    Console.WriteLine(m);
                    if (log != null) File.AppendAllText(log, m + "\n");
                }
            };
            Console.WriteLine("SMS gateway stand-in listening on " + gateway.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
