// STAND-IN: the firmware update server that FirmwareUpdate asks. It listens on 127.0.0.1:80 (an
// /etc/hosts line points www.thermo-updates.example here) and serves the firmware images
// (0x6000 bytes, version in bytes 0-1) and news.txt of one folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ThermWin.Stubs
{
    public class UpdateServer
    {
        private readonly string folder;
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 80);

        public UpdateServer(string folder)
        {
            this.folder = folder;
        }

        public static void Main(string[] args)
        {
            new UpdateServer(args.Length > 0 ? args[0] : "updates").Start();
            Console.WriteLine("Update server on http://127.0.0.1:80/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    Answer(stream, request.Length > 1 ? request[1] : "");
                }
            }
        }

        /// <summary>
        /// The path is [de/|en/|fr/]firmware/&lt;what&gt;/&lt;product&gt;/&lt;hw&gt;/&lt;bl&gt;/&lt;fw&gt;/&lt;version&gt;.
        /// </summary>
        private void Answer(Stream stream, string path)
        {
            string[] parts = path.Split('/');
            int at = Array.IndexOf(parts, "firmware");
            string what = at >= 0 && at + 1 < parts.Length ? parts[at + 1] : "";
            byte[] newest = Directory.GetFiles(folder, "*.bin").Select(File.ReadAllBytes).OrderBy(Version).LastOrDefault();
            if (what == "check-for-update" && newest != null)
                Send(stream, "200 OK", "text/plain", Encoding.ASCII.GetBytes(Version(newest).ToString("X2")));
            else if (what == "get-news" && File.Exists(Path.Combine(folder, "news.txt")))
                Send(stream, "200 OK", "text/plain", File.ReadAllBytes(Path.Combine(folder, "news.txt")));
            else if (what == "get-update" && newest != null)
                Send(stream, "200 OK", "application/octet-stream", newest);
            else
                Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
        }

        private static int Version(byte[] image)
        {
            return image[0] | (image[1] << 8);
        }

        private static void Send(Stream stream, string status, string type, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
