// Stand-in for NUnitAsp's web form test case and its browser, as the test classes of the unit-test extension call
// them: a test asks the browser for a page, and an answer other than the page (an error of the server, a page not
// found) fails the test. Written from the callers (UnitTestItem); not NUnitAsp's code.
using System.Net;

namespace NUnit.Extensions.Asp
{
	/// <summary>
	/// The base of a test of web pages: the browser it asks for them.
	/// </summary>
	public abstract class WebFormTestCase
	{
		private readonly HttpClient _browser = new HttpClient();

		protected HttpClient Browser
		{
			get { return _browser; }
		}
	}

	/// <summary>
	/// A browser that keeps its cookies (a forms-authentication ticket) from page to page.
	/// </summary>
	public class HttpClient
	{
		private readonly CookieContainer _cookies = new CookieContainer();

		/// <summary>
		/// Gets the page, following redirects; any other answer than the page throws (WebException).
		/// </summary>
		public void GetPage(string pUrl)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pUrl);
			request.CookieContainer = _cookies;
			request.GetResponse().Close();
		}
	}
}

namespace NUnit.Extensions.Asp.AspTester
{
	// the testers of a page's controls: the test classes name their namespace only
	internal class NamespaceMarker { }
}
