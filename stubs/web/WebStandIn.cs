// Stand-in for the web services that NetworkManager asks and that can't be reached here:
// www.microsoft.com (the Date header), www.hko.gov.hk (milliseconds since 1970), icanhazip.com (the
// caller's address) and ip-api.com (an address's country, from the table in blocks.txt). A small
// HTTP server on 127.0.0.1; the program reaches it through the http_proxy setting.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class WebStandIn
{
    public static void Main(string[] args)
    {
        int port = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("web stand-in on 127.0.0.1:" + port + "; set http_proxy=http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Starts answering on 127.0.0.1 (port 0: any free one) and gives the port.
    /// </summary>
    public static int Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream);
            // Through a proxy the request line holds the whole address: GET http://host/path HTTP/1.1
            string[] request = reader.ReadLine().Split(' ');
            string host = null, line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            {
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                {
                    host = line.Substring(5).Trim();
                }
            }
            Uri uri = new Uri(request[1].StartsWith("/") ? "http://" + host + request[1] : request[1]);
            string caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
            string body = Answer(uri, caller);
            byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
            string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nDate: " + DateTime.UtcNow.ToString("R")
                + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(content);
        }
    }

    static string Answer(Uri uri, string caller)
    {
        switch (uri.Host)
        {
            case "www.microsoft.com":
                return "<html><body>time</body></html>";
            case "www.hko.gov.hk":
                return "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            case "icanhazip.com":
                return caller + "\n";
            case "ip-api.com":
                string ip = uri.AbsolutePath.Substring("/xml/".Length);
                string[] block = Country(ip);
                return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<query>\n" + (block == null
                    ? "  <status>fail</status>\n  <message>invalid query</message>\n"
                    : "  <status>success</status>\n  <country>" + block[2] + "</country>\n  <countryCode>" + block[1] + "</countryCode>\n")
                    + "  <query>" + ip + "</query>\n</query>\n";
        }
        return null;
    }

    /// <summary>
    /// The table's row (block, code, country) whose block holds the address, or null.
    /// </summary>
    static string[] Country(string ip)
    {
        if (!IPAddress.TryParse(ip, out IPAddress address))
        {
            return null;
        }
        foreach (string row in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "blocks.txt")).Where(r => !r.StartsWith("#")))
        {
            string[] parts = row.Split(' ', 3);
            if (IPNetwork.Parse(parts[0]).Contains(address))
            {
                return parts;
            }
        }
        return null;
    }
}
