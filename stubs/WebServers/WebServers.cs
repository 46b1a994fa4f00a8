// Stand-in for the game's web servers: the licence server and the shop's order server that the game
// calls at fixed addresses. It listens on 127.0.0.1 and is reached as an HTTP proxy (http_proxy), so
// the path of each request decides the answer, whatever host the game named. No key and no order is
// ever listed: license_status.php always refuses and zzs_fs_status.php always answers unpaid.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebServers
{
	readonly TcpListener _listener;
	int _requests;

	/// <summary>Starts listening on 127.0.0.1 (port 0: any free port).</summary>
	public WebServers(int port)
	{
		_listener = new TcpListener(IPAddress.Loopback, port);
		_listener.Start();
		Task.Run(acceptLoop);
	}

	public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }
	public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

	/// <summary>How many requests have been answered.</summary>
	public int Requests { get { return _requests; } }

	async Task acceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = await _listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => serve(client));
		}
	}

	void serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string requestLine = reader.ReadLine();
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string[] parts = (requestLine ?? "").Split(' ');
			string body = parts.Length > 1 ? Answer(parts[1]) : null;
			byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
			string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain\r\nContent-Length: "
				+ content.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			Interlocked.Increment(ref _requests);
			stream.Write(h, 0, h.Length);
			stream.Write(content, 0, content.Length);
		}
	}

	/// <summary>The body for a request target (a full URL through a proxy, or a path); null is not found.</summary>
	public static string Answer(string target)
	{
		string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : target.Split('?')[0];
		switch (Path.GetFileName(path))
		{
			case "license_status.php": return "";
			case "zzs_fs_status.php": return "";
			default: return null;
		}
	}

	public static void Main(string[] args)
	{
		WebServers servers = new WebServers(args.Length > 0 ? int.Parse(args[0]) : 8088);
		Console.WriteLine("Web servers stand-in on " + servers.ProxyUrl + " (use it as http_proxy); Ctrl+C stops it.");
		Task.Delay(-1).Wait();
	}
}
