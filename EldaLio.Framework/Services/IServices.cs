using System;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Framework.Services
{
	/// <summary>Messages and questions to the user.</summary>
	public interface IMsgService
	{
		void ShowError(string pMessage, string pCaption);
		void ShowError(Exception pException, string pMessage, string pCaption);
		void ShowException(Exception pException, string pMessage, string pCaption);
		void ShowWarning(string pMessage, string pCaption);
		/// <summary>A Yes/No question: true for Yes.</summary>
		bool AskQuestion(string pMessage, string pCaption);
		/// <summary>A Yes/No/Cancel question: true for Yes, false for No, null for Cancel.</summary>
		bool? AskCancelableQuestion(string pMessage, string pCaption);
	}

	/// <summary>Shows the progress of a long process.</summary>
	public interface IProgressBarService
	{
		void StartProcess(string pName, int pSteps);
		void Step();
		void Step(string pText);
		void Increment(int pSteps, string pText);
		void StopProcess();
	}

	/// <summary>Shows that the program is busy.</summary>
	public interface IProcessService
	{
		void ShowWaitCursor();
		void HideWaitCursor();
	}

	/// <summary>A piece of work that the action service runs.</summary>
	public interface IActionItem
	{
		string Name { get; }
		void Execute();
	}

	/// <summary>How the action service shows the actions it runs.</summary>
	public enum ActionUIMode
	{
		SDI,
		NoUserInterface
	}

	/// <summary>Runs the action items handed to it.</summary>
	public interface IActionService
	{
		void AddActionItem(IActionItem pItem);

		ActionUIMode UIMode { get; set; }
	}

	/// <summary>Makes the action items of the framework.</summary>
	public interface IActionItemService
	{
		/// <summary>An action that reads the schema of the store's database into the store.</summary>
		IActionItem ImportDBSchema(DataStore pDataStore);

		/// <summary>An action that adds the column to the table.</summary>
		IActionItem CreateColumn(BaseTable pTable, Column pColumn);
	}
}
