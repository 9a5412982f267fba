// Stand-in for the cross-promotion server (AdsWL.Server), which can't be had here.
// It listens on loopback only; the game reaches it through http_proxy=http://127.0.0.1:PORT.
// A POST answers {"rc":0,"msg":"ok","data":"<the promo list file>"}; a GET serves the file
// named by the last part of its URL from the list file's folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class PromoServer
{
    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: PromoServer LISTFILE [PORT]");
            return;
        }
        TcpListener listener = Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 8765);
        Console.WriteLine("promo server on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Delay(-1).Wait();
    }

    /// <summary>Starts serving listFile on 127.0.0.1:port (0 = any free port) in the background.</summary>
    public static TcpListener Start(string listFile, int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client, listFile));
            }
        });
        return listener;
    }

    private static void Serve(TcpClient client, string listFile)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string[] request = ReadLine(stream).Split(' ');
            int length = 0;
            string line;
            while ((line = ReadLine(stream)).Length > 0)
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    length = int.Parse(line.Substring(15).Trim());
                }
            }
            for (int i = 0; i < length; i++)
            {
                stream.ReadByte();
            }
            string status = "200 OK";
            byte[] body;
            if (request[0] == "POST")
            {
                string data = File.ReadAllText(listFile);
                body = Encoding.UTF8.GetBytes("{\"rc\":0,\"msg\":\"ok\",\"data\":" + JsonSerializer.Serialize(data) + "}");
            }
            else
            {
                string name = Path.GetFileName(new Uri(request[1], UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(request[1]).AbsolutePath : request[1]);
                string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listFile)), name);
                body = name.Length > 0 && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                status = body.Length > 0 ? status : "404 Not Found";
            }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    private static string ReadLine(Stream stream)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0 && b != '\n')
        {
            if (b != '\r')
            {
                sb.Append((char)b);
            }
        }
        return sb.ToString();
    }
}
