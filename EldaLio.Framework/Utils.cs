using System;
using EldaLio.Framework.Services;

namespace EldaLio.Framework
{
	/// <summary>
	/// Helpers of the framework: the services every part uses, and small functions.
	/// </summary>
	public static partial class Utils
	{
		public static IMsgService MsgService
		{
			get { return ServiceManager.Services.GetService<IMsgService>(); }
		}

		public static IProgressBarService ProgressBarService
		{
			get { return ServiceManager.Services.GetService<IProgressBarService>(); }
		}

		public static bool IsGuid(string pValue)
		{
			Guid vGuid;
			return Guid.TryParse(pValue, out vGuid);
		}
	}
}
