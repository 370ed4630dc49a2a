// Stand-in for the remote licence, account and billing server, which cannot be had here. It
// speaks the program's wire format on 127.0.0.1 and refuses everything: no product key is ever
// recognised, so no account exists. Usage: RpcServer.exe PORT
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RpcServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
			listener.Start();
			Console.WriteLine("RpcServer listening on 127.0.0.1:" + args[0]);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context);
				}
				catch (Exception exception)
				{
					Console.WriteLine(exception.Message);
				}
			}
		}

		/// <summary>
		/// A GET is the program's poll for a connection; a POST of Name.aspx is a call.
		/// </summary>
		private static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string body = "";
			if (request.HttpMethod == "POST")
			{
				new StreamReader(request.InputStream).ReadToEnd();
				string name = Path.GetFileNameWithoutExtension(request.Url.AbsolutePath);
				body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><SmsPress version=\"1.0\"><" + name +
					"Response returnCode=\"" + ReturnCode(name) + "\"/></SmsPress>";
				context.Response.ContentType = "text/xml";
				Console.WriteLine(name + ": " + ReturnCode(name));
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = 200;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		private static string ReturnCode(string name)
		{
			if (name == "UserProductKeyVerify" || name == "UserCreate")
			{
				return "ErrSmsPressUserProductKeyNonExistent";
			}
			return "ErrUserNonExistent";
		}
	}
}
