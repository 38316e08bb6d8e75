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

		public static Generic.Events.IEventService EventService
		{
			get { return ServiceManager.Services.GetService<Generic.Events.IEventService>(); }
		}

		/// <summary>
		/// A Yes/No question whose text is formatted with the arguments.
		/// </summary>
		public static bool AskQuestionFormatted(this IMsgService pMsgService, string pCaption, string pFormat, params object[] pArgs)
		{
			return pMsgService.AskQuestion(string.Format(pFormat, pArgs), pCaption);
		}

		/// <summary>
		/// A message for the user (shown as a warning: the service has no plainer box).
		/// </summary>
		public static void ShowMessage(this IMsgService pMsgService, string pMessage, string pCaption)
		{
			pMsgService.ShowWarning(pMessage, pCaption);
		}

		public static bool IsGuid(string pValue)
		{
			Guid vGuid;
			return Guid.TryParse(pValue, out vGuid);
		}
	}
}
