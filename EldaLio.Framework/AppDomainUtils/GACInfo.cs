namespace AppDomainUtils
{
	/// <summary>
	/// The global assembly cache of this machine, browsed once.
	/// </summary>
	public class GACInfo : GACBrowser
	{
		private static GACInfo _current;

		public static GACInfo Current
		{
			get
			{
				if (_current == null)
				{
					_current = new GACInfo();
				}
				return _current;
			}
		}
	}
}
