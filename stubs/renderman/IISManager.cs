// Stand-in for renderman's IISManager: IIS and its metabase are not here, so the server is reached over HTTP
// (port 80 of the host) and a virtual directory is checked by asking the server for it. Written from the
// callers (WebApplication.StartIIS); not renderman's code.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace renderman
{
	public class IISManager
	{
		private readonly string _server;

		public IISManager(string pServer)
		{
			if (string.IsNullOrEmpty(pServer))
			{
				throw new ArgumentNullException("pServer");
			}
			_server = pServer;
		}

		/// <summary>
		/// True when a web server answers on port 80 of the host.
		/// </summary>
		public bool Connect()
		{
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.Connect(_server, 80);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>
		/// Checks that the server serves the virtual directory from the physical directory given.
		/// </summary>
		public void CheckVirtualDirectory(string pServer, string pVirtualDirectory, string pPhysicalDirectory)
		{
			if (!Directory.Exists(pPhysicalDirectory))
			{
				throw new DirectoryNotFoundException("The directory " + pPhysicalDirectory + " does not exist");
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + pServer + "/" + (pVirtualDirectory ?? string.Empty).Trim('/') + "/");
			request.Method = "HEAD";
			try
			{
				request.GetResponse().Close();
			}
			catch (WebException ex)
			{
				HttpWebResponse response = ex.Response as HttpWebResponse;
				if (response == null || response.StatusCode == HttpStatusCode.NotFound)
				{
					throw new Exception("The virtual directory " + pVirtualDirectory + " is not served by " + pServer + ": map it to " + pPhysicalDirectory, ex);
				}
			}
		}
	}
}
