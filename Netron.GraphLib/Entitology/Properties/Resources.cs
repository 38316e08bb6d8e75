using System.Drawing;

namespace Netron.GraphLib.Entitology.Properties
{
	/// <summary>
	/// The icons of the class shape, embedded from the .ico files beside this one
	/// </summary>
	internal class Resources
	{
		internal static Icon minus = new Icon(typeof(Resources), "minus.ico");
		internal static Icon plus = new Icon(typeof(Resources), "plus.ico");
	}
}
