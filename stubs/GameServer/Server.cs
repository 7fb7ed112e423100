// Stand-in for the game's server: HTTP on 127.0.0.1. Each packet the game sends (POST /NAME.php with form fields,
// or JSON for the session bridge) goes to the handler registered under NAME, which computes a JSON reply from the
// request and the server's state. An unknown packet gets HTTP 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Request
	{
		public string Name;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public NameValueHeaders Headers;
		public string Body;
	}

	public class NameValueHeaders
	{
		readonly System.Collections.Specialized.NameValueCollection mHeaders;

		public NameValueHeaders(System.Collections.Specialized.NameValueCollection headers) { mHeaders = headers; }

		public string this[string name] { get { return mHeaders[name]; } }
	}

	public class Server
	{
		readonly HttpListener mListener = new HttpListener();
		readonly Dictionary<string, Func<Request, string>> mHandlers = new Dictionary<string, Func<Request, string>>();
		readonly object mLock = new object();
		Thread mThread;

		public int Port { get; private set; }

		public Server(int port)
		{
			Port = port;
		}

		// A port that nothing listens on now, for a server started in a test.
		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		public void Handle(string name, Func<Request, string> handler) { mHandlers[name] = handler; }

		public void Start()
		{
			mListener.Prefixes.Add(Url);
			mListener.Start();
			mThread = new Thread(Serve);
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void Stop()
		{
			if (!mListener.IsListening)
				return;
			mListener.Stop();
			mListener.Close();
			mThread.Join(2000);
		}

		void Serve()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = mListener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath.Trim('/');
				string name = path.EndsWith(".php") ? path.Substring(0, path.Length - 4) : path;
				Func<Request, string> handler;
				if (!mHandlers.TryGetValue(name, out handler))
				{
					Reply(response, 404, "{\"error\":\"unknown packet " + name + "\"}");
					return;
				}
				Request request = Read(context.Request, name);
				string reply;
				lock (mLock)
					reply = handler(request);
				Reply(response, 200, reply);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				try
				{
					Reply(response, 500, "{\"error\":\"server error\"}");
				}
				catch (Exception)
				{
					// The listener has stopped: nobody is left to answer.
				}
			}
		}

		static Request Read(HttpListenerRequest http, string name)
		{
			Request request = new Request();
			request.Name = name;
			request.Headers = new NameValueHeaders(http.Headers);
			using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
				request.Body = reader.ReadToEnd();
			if (http.ContentType != null && http.ContentType.StartsWith("application/x-www-form-urlencoded"))
				foreach (string pair in request.Body.Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						request.Form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}
			return request;
		}

		static void Reply(HttpListenerResponse response, int status, string json)
		{
			byte[] data = Encoding.UTF8.GetBytes(json);
			response.StatusCode = status;
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = data.Length;
			response.OutputStream.Write(data, 0, data.Length);
			response.Close();
		}
	}
}
