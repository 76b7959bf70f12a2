// Stands in for the game's account server (register.php, login.php), not rebuilt here.
// A minimal HTTP/1.1 server on 127.0.0.1 that also takes proxied requests (absolute URIs), so the game reaches it
// through http_proxy=http://127.0.0.1:PORT. Mono's HttpListener refuses those ("Invalid host") unless bound to every
// interface, hence a TcpListener. Answers as WebService reads them: 200 with a body = success, 200 with no body = refusal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class AccountServer
{
	class Account
	{
		public string Password;
		public string Email;
	}

	readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
	readonly TcpListener _listener;

	/// <summary>Port 0 takes a free port; Port tells which after Start.</summary>
	public AccountServer(int port)
	{
		_listener = new TcpListener(IPAddress.Loopback, port);
	}

	public int Port { get; private set; }

	static void Main(string[] args)
	{
		AccountServer server = new AccountServer(args.Length > 0 ? int.Parse(args[0]) : 8089);
		server.Start();
		Console.WriteLine("Account server on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		_listener.Start();
		Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
		Thread thread = new Thread(AcceptLoop);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop()
	{
		_listener.Stop();
	}

	void AcceptLoop()
	{
		try
		{
			while (true)
			{
				TcpClient client = _listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}
		catch (SocketException) { }       // Stop()
		catch (ObjectDisposedException) { }
	}

	/// <summary>One request per connection: "GET target HTTP/1.1", headers up to the blank line, no body.</summary>
	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			try
			{
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
				for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine()) { }
				if (requestLine.Length < 2)
				{
					return;
				}

				// The target is "/path?query" or, through a proxy, "http://host/path?query".
				string target = requestLine[1];
				int schemeEnd = target.IndexOf("://", StringComparison.Ordinal);
				if (schemeEnd >= 0)
				{
					int pathStart = target.IndexOf('/', schemeEnd + 3);
					target = pathStart >= 0 ? target.Substring(pathStart) : "/";
				}
				int queryStart = target.IndexOf('?');
				string path = queryStart >= 0 ? target.Substring(0, queryStart) : target;
				Dictionary<string, string> query = ParseQuery(queryStart >= 0 ? target.Substring(queryStart + 1) : string.Empty);
				string file = path.Substring(path.LastIndexOf('/') + 1);

				string body;
				if (file == "register.php")
				{
					body = Register(Get(query, "username"), Get(query, "password"), Get(query, "email"));
				}
				else if (file == "login.php")
				{
					body = Login(Get(query, "username"), Get(query, "password"));
				}
				else
				{
					Write(stream, "404 Not Found", string.Empty);
					return;
				}
				Console.WriteLine(file + " " + Get(query, "username") + ": " + (body.Length > 0 ? "success" : "refused"));
				Write(stream, "200 OK", body);
			}
			catch (IOException) { }
		}
	}

	string Register(string username, string password, string email)
	{
		lock (_accounts)
		{
			if (username.Length == 0 || password.Length == 0 || _accounts.ContainsKey(username))
			{
				return string.Empty;
			}
			_accounts[username] = new Account { Password = password, Email = email };
			return "Registered " + username;
		}
	}

	string Login(string username, string password)
	{
		lock (_accounts)
		{
			Account account;
			if (_accounts.TryGetValue(username, out account) && account.Password == password)
			{
				return "Logged in " + username;
			}
			return string.Empty;
		}
	}

	static Dictionary<string, string> ParseQuery(string query)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			string key = Uri.UnescapeDataString(equals >= 0 ? pair.Substring(0, equals) : pair);
			values[key] = equals >= 0 ? Uri.UnescapeDataString(pair.Substring(equals + 1)) : string.Empty;
		}
		return values;
	}

	static string Get(Dictionary<string, string> query, string key)
	{
		string value;
		return query.TryGetValue(key, out value) ? value : string.Empty;
	}

	/// <summary>
	/// The body ends where the connection closes (no Content-Length), so no answer keeps its connection open for the
	/// next request (Mono's HttpWebRequest keeps two per host by default).
	/// </summary>
	static void Write(Stream stream, string status, string body)
	{
		byte[] content = Encoding.UTF8.GetBytes(body);
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(content, 0, content.Length);
	}
}
