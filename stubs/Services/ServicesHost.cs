// Stand-in for the game's web services (authentication, dictionary load/save, translation).
// Serves on 127.0.0.1 the routes the game posts to with WWWForm and answers XML whose root's
// inner text the game reads. Users and dictionaries are kept in files of its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class ServicesHost : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly string _folder;
	private readonly Thread _thread;

	public int Port { get; }

	private ServicesHost(int port, string folder)
	{
		Port = port;
		_folder = folder;
		_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		_listener.Start();
		_thread = new Thread(Serve) { IsBackground = true };
		_thread.Start();
	}

	/// <summary>Port 0 picks a free loopback port.</summary>
	public static ServicesHost Start(int port, string folder)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Directory.CreateDirectory(folder);
		return new ServicesHost(port, folder);
	}

	public void Stop()
	{
		if (_listener.IsListening)
			_listener.Stop();
		_listener.Close();
	}

	public void Dispose()
	{
		Stop();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			Handle(context);
		}
	}

	private void Handle(HttpListenerContext context)
	{
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		var form = HttpUtility.ParseQueryString(body);

		XElement answer = null;
		switch (context.Request.Url.AbsolutePath)
		{
			case "/Authenticate":
				string[] user = FindUser(form["username"]);
				answer = new XElement("result", user != null && user[1] == form["password"] ? "true" : "false");
				break;
			case "/GetLanguagesForUser":
				string[] found = FindUser(form["username"]);
				answer = new XElement("languages");
				if (found != null)
					foreach (string code in found[2].Split(',', StringSplitOptions.RemoveEmptyEntries))
						answer.Add(new XElement("language", code.Trim()));
				break;
			case "/Load":
				string file = DictionaryFile(form["language"]);
				answer = new XElement("result", File.Exists(file) ? File.ReadAllText(file) : "");
				break;
			case "/Save":
				File.WriteAllText(DictionaryFile(form["language"]), form["data"] ?? "");
				answer = new XElement("result", "true");
				break;
			case "/Translate":
				answer = new XElement("result", form["word"] ?? "");
				break;
		}

		if (answer == null)
		{
			context.Response.StatusCode = 404;
			context.Response.Close();
			return;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
		context.Response.ContentType = "text/xml; charset=utf-8";
		context.Response.Close(bytes, false);
	}

	/// <summary>users.txt lines read name|password|DE,IT.</summary>
	private string[] FindUser(string name)
	{
		string file = Path.Combine(_folder, "users.txt");
		if (!File.Exists(file))
			return null;
		return File.ReadAllLines(file)
			.Select(line => line.Split('|'))
			.FirstOrDefault(parts => parts.Length == 3 && parts[0] == name);
	}

	private string DictionaryFile(string language)
	{
		return Path.Combine(_folder, "dictionary-" + language + ".txt");
	}
}
