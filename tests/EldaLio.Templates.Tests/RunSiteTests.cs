using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// Running a site: the web project starts the Cassini server program (the stand-in, beside the tests as beside
	/// the program) on its generation folder, port and virtual directory, and the server answers on localhost.
	/// </summary>
	public class RunSiteTests : IDisposable
	{
		private readonly string _directory = Path.Combine(Path.GetTempPath(), "eldalio run " + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		private readonly List<WebApplication> _webs = new List<WebApplication>();

		[Fact]
		public void StartWebserverServesTheGenerationFolderOnLocalhost()
		{
			string port = FreePort();

			Assert.True(Site("6 * 7", port).StartWebserver());
			Assert.Equal("42", new WebClient().DownloadString("http://localhost:" + port + "/Shop/Answer.aspx"));
		}

		[Fact]
		public void StartWebserverOfAnotherSiteStopsTheServerOnThePort()
		{
			string port = FreePort();
			Assert.True(Site("6 * 7", port).StartWebserver());

			// the other site's web project does not know the first server
			Assert.True(Site("6 * 8", port).StartWebserver());
			Assert.Equal("48", new WebClient().DownloadString("http://localhost:" + port + "/Shop/Answer.aspx"));
		}

		/// <summary>
		/// A web project whose generation folder holds a page that answers the expression, served on the port.
		/// </summary>
		private WebApplication Site(string pExpression, string pPort)
		{
			string folder = _directory + _webs.Count + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(folder);
			System.IO.File.WriteAllText(Path.Combine(folder, "Answer.aspx"), "<%@ Page Language=\"C#\" %><%= " + pExpression + " %>");
			UIProject project = (UIProject)new ProjectService().CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			project.GenerationDirectory = folder;
			WebApplication web = (WebApplication)project.ProjectTemplate;
			web.Options.TestServerPort = pPort;
			web.Options.TestServerVirtualDirectory = "/Shop";
			WebApplicationConfig.Current.CassiniPath = AppDomain.CurrentDomain.BaseDirectory;
			_webs.Add(web);
			return web;
		}

		/// <summary>A port of localhost that nothing listens on.</summary>
		internal static string FreePort()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
			free.Stop();
			return port;
		}

		public void Dispose()
		{
			foreach (WebApplication web in _webs)
			{
				web.StopWebServer();
			}
			if (Directory.Exists(_directory))
			{
				Directory.Delete(_directory, true);
			}
		}
	}
}
