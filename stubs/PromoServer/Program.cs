// Stand-in for the cross-promotion server (AdsWL.Server), which can't be had here.
// It listens on loopback only; the game reaches it through http_proxy and https_proxy
// (http://127.0.0.1:PORT). An https request comes as a CONNECT tunnel: it is answered over TLS
// with a certificate made here for the tunnel's host, written to cert.pem beside the list file
// for the game to trust (WWW_TRUSTED_CERT).
// A POST answers {"rc":0,"msg":"ok","data":"<the promo list file>"}; a GET serves the file
// named by the last part of its URL from the list file's folder.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
        {
            Stream stream = client.GetStream();
            string[] request = ReadLine(stream).Split(' ');
            if (request[0] == "CONNECT")
            {
                while (ReadLine(stream).Length > 0)
                {
                }
                byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                stream.Write(established, 0, established.Length);
                SslStream tls = new SslStream(stream);
                tls.AuthenticateAsServer(Certificate(request[1].Split(':')[0], listFile));
                stream = tls;
                request = ReadLine(stream).Split(' ');
            }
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

    private static X509Certificate2 Certificate(string host, string listFile)
    {
        using ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        CertificateRequest request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listFile)), "cert.pem"), certificate.ExportCertificatePem());
        return certificate;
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
