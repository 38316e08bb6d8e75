using System;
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
		private WebApplication _web;

		[Fact]
		public void StartWebserverServesTheGenerationFolderOnLocalhost()
		{
			Directory.CreateDirectory(_directory);
			System.IO.File.WriteAllText(Path.Combine(_directory, "Answer.aspx"), "<%@ Page Language=\"C#\" %><%= 6 * 7 %>");
			UIProject project = (UIProject)new ProjectService().CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			project.GenerationDirectory = _directory;
			_web = (WebApplication)project.ProjectTemplate;
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
			free.Stop();
			_web.Options.TestServerPort = port;
			_web.Options.TestServerVirtualDirectory = "/Shop";
			WebApplicationConfig.Current.CassiniPath = AppDomain.CurrentDomain.BaseDirectory;

			Assert.True(_web.StartWebserver());
			Assert.Equal("42", new WebClient().DownloadString("http://localhost:" + port + "/Shop/Answer.aspx"));
		}

		public void Dispose()
		{
			if (_web != null)
			{
				_web.StopWebServer();
			}
			if (Directory.Exists(_directory))
			{
				Directory.Delete(_directory, true);
			}
		}
	}
}
