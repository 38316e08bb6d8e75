using System;
using System.Collections.Generic;
using EldaLio.Framework.Services;

namespace EldaLio.DBProviders.Tests
{
	/// <summary>Does nothing for the wait cursor and the progress bar.</summary>
	internal class SilentServices : IProcessService, IProgressBarService
	{
		public void ShowWaitCursor() { }
		public void HideWaitCursor() { }
		public void StartProcess(string pName, int pSteps) { }
		public void Step() { }
		public void Step(string pText) { }
		public void Increment(int pSteps, string pText) { }
		public void StopProcess() { }
	}

	/// <summary>Answers every question with Answer and keeps the questions asked; any error or warning fails the test.</summary>
	internal class AnsweringMsgService : IMsgService
	{
		public bool Answer;
		public readonly List<string> Questions = new List<string>();

		public bool AskQuestion(string pMessage, string pCaption)
		{
			Questions.Add(pMessage);
			return Answer;
		}

		public bool? AskCancelableQuestion(string pMessage, string pCaption)
		{
			Questions.Add(pMessage);
			return Answer;
		}

		public void ShowError(string pMessage, string pCaption) { throw new Exception(pMessage); }
		public void ShowError(Exception pException, string pMessage, string pCaption) { throw new Exception(pMessage, pException); }
		public void ShowException(Exception pException, string pMessage, string pCaption) { throw new Exception(pMessage, pException); }
		public void ShowWarning(string pMessage, string pCaption) { throw new Exception(pMessage); }
	}
}
