// Stand-in for EldaLio.WebForms.CassiniServer.exe, the Cassini web server program that WebApplication.StartCassini
// starts with the arguments: the site's folder (spaces written as '€'), the port and the virtual directory. It serves
// the folder on localhost until it is stopped. Debian's xsp4 (mono-xsp4 4.2) does not start under Debian 12's Mono 6.8
// (its Mono.Security lacks the TLS classes xsp4 is built against), so the requests are handed on to Mono's ASP.NET
// runtime (System.Web.Hosting.ApplicationHost and HttpRuntime) directly through an HttpListener. Not Cassini's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace EldaLio.WebForms.CassiniServer
{
	internal static class Program
	{
		private static int Main(string[] pArgs)
		{
			if (pArgs.Length < 2)
			{
				Console.Error.WriteLine("usage: EldaLio.WebForms.CassiniServer <folder> <port> [<virtual directory>]");
				return 1;
			}
			string folder = Path.GetFullPath(pArgs[0].Replace('€', ' ').Replace('\\', Path.DirectorySeparatorChar));
			int port = int.Parse(pArgs[1]);
			string virtualDirectory = "/" + (pArgs.Length > 2 ? pArgs[2].Trim('/') : string.Empty);

			// The host runs in the site's application domain, which finds its assemblies in the site's bin folder only.
			string self = typeof(SiteHost).Assembly.Location;
			Directory.CreateDirectory(Path.Combine(folder, "bin"));
			File.Copy(self, Path.Combine(Path.Combine(folder, "bin"), Path.GetFileName(self)), true);
			SiteHost host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), virtualDirectory, folder);

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://localhost:{0}{1}", port, virtualDirectory.TrimEnd('/') + "/"));
			listener.Start();
			Console.WriteLine("Serving {0} at http://localhost:{1}{2}", folder, port, virtualDirectory);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Serve(host, context, virtualDirectory); });
			}
		}

		private static void Serve(SiteHost pHost, HttpListenerContext pContext, string pVirtualDirectory)
		{
			HttpListenerRequest request = pContext.Request;
			HttpListenerResponse response = pContext.Response;
			try
			{
				List<string> headers = new List<string>();
				foreach (string name in request.Headers.AllKeys)
				{
					headers.Add(name);
					headers.Add(request.Headers[name]);
				}
				MemoryStream body = new MemoryStream();
				request.InputStream.CopyTo(body);
				string page = Uri.UnescapeDataString(request.Url.AbsolutePath).Substring(pVirtualDirectory.TrimEnd('/').Length).TrimStart('/');
				int status;
				string[] responseHeaders;
				byte[] content = pHost.Process(request.HttpMethod, page, request.Url.Query.TrimStart('?'), headers.ToArray(), body.ToArray(), out status, out responseHeaders);
				response.StatusCode = status;
				for (int i = 0; i < responseHeaders.Length; i += 2)
				{
					if (string.Equals(responseHeaders[i], "Content-Length", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					response.AddHeader(responseHeaders[i], responseHeaders[i + 1]);
				}
				response.ContentLength64 = content.Length;
				response.OutputStream.Write(content, 0, content.Length);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				response.StatusCode = 500;
			}
			finally
			{
				response.Close();
			}
		}
	}

	/// <summary>
	/// Runs the requests through the ASP.NET runtime of the site's application domain.
	/// </summary>
	public class SiteHost : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public byte[] Process(string pVerb, string pPage, string pQuery, string[] pHeaders, byte[] pBody, out int pStatus, out string[] pResponseHeaders)
		{
			MemoryStream output = new MemoryStream();
			ListenerWorkerRequest request = new ListenerWorkerRequest(pVerb, pPage, pQuery, pHeaders, pBody, output);
			HttpRuntime.ProcessRequest(request);
			request.Ended.WaitOne();
			pStatus = request.Status;
			pResponseHeaders = request.ResponseHeaders.ToArray();
			return output.ToArray();
		}
	}

	/// <summary>
	/// A request read by the listener: its verb, headers and body go in, the status, headers and content come out.
	/// </summary>
	internal class ListenerWorkerRequest : SimpleWorkerRequest
	{
		private readonly string _page;
		private readonly string _verb;
		private readonly string[] _headers;
		private readonly byte[] _body;
		private readonly Stream _output;

		public readonly ManualResetEvent Ended = new ManualResetEvent(false);
		public readonly List<string> ResponseHeaders = new List<string>();
		public int Status = 200;

		public ListenerWorkerRequest(string pVerb, string pPage, string pQuery, string[] pHeaders, byte[] pBody, Stream pOutput)
			: base(pPage, pQuery, TextWriter.Null)
		{
			_page = pPage;
			_verb = pVerb;
			_headers = pHeaders;
			_body = pBody;
			_output = pOutput;
		}

		// the page is the path below the application: SimpleWorkerRequest would take what follows its first '/' for
		// path info (a theme's style sheet and images in App_Themes/<theme>/ were not found)
		public override string GetUriPath()
		{
			return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/" + _page;
		}

		public override string GetFilePath()
		{
			return GetUriPath();
		}

		public override string GetPathInfo()
		{
			return string.Empty;
		}

		public override string GetFilePathTranslated()
		{
			return Path.Combine(HttpRuntime.AppDomainAppPath, _page);
		}

		public override string GetHttpVerbName()
		{
			return _verb;
		}

		public override string GetUnknownRequestHeader(string pName)
		{
			for (int i = 0; i < _headers.Length; i += 2)
			{
				if (string.Equals(_headers[i], pName, StringComparison.OrdinalIgnoreCase))
				{
					return _headers[i + 1];
				}
			}
			return null;
		}

		public override string GetKnownRequestHeader(int pIndex)
		{
			return GetUnknownRequestHeader(GetKnownRequestHeaderName(pIndex));
		}

		public override byte[] GetPreloadedEntityBody()
		{
			return _body;
		}

		public override bool IsEntireEntityBodyIsPreloaded()
		{
			return true;
		}

		public override void SendStatus(int pStatusCode, string pStatusDescription)
		{
			Status = pStatusCode;
		}

		public override void SendKnownResponseHeader(int pIndex, string pValue)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(pIndex), pValue);
		}

		public override void SendUnknownResponseHeader(string pName, string pValue)
		{
			ResponseHeaders.Add(pName);
			ResponseHeaders.Add(pValue);
		}

		public override void SendResponseFromMemory(byte[] pData, int pLength)
		{
			_output.Write(pData, 0, pLength);
		}

		public override void SendResponseFromFile(string pFileName, long pOffset, long pLength)
		{
			using (FileStream file = File.OpenRead(pFileName))
			{
				file.Seek(pOffset, SeekOrigin.Begin);
				byte[] data = new byte[pLength];
				_output.Write(data, 0, file.Read(data, 0, data.Length));
			}
		}

		public override void EndOfRequest()
		{
			Ended.Set();
		}

		/// <summary>The runtime closes the connection in place of ending the request when the application fails.</summary>
		public override void CloseConnection()
		{
			Ended.Set();
		}
	}
}
