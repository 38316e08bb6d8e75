using System;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Framework.Services
{
	/// <summary>Runs each action item at once, in the order they are handed in.</summary>
	public class ActionService : IActionService
	{
		private ActionUIMode _uiMode = ActionUIMode.SDI;

		/// <summary>
		/// NoUserInterface while a script (the QuickStart) drives the actions: the actions then ask nothing.
		/// </summary>
		public ActionUIMode UIMode
		{
			get { return _uiMode; }
			set { _uiMode = value; }
		}

		public void AddActionItem(IActionItem pItem)
		{
			if (pItem != null)
				pItem.Execute();
		}
	}

	/// <summary>Makes the framework's action items.</summary>
	public class ActionItemService : IActionItemService
	{
		public IActionItem ImportDBSchema(DataStore pDataStore)
		{
			return new ImportDBSchemaAction(pDataStore);
		}

		public IActionItem CreateColumn(BaseTable pTable, Column pColumn)
		{
			return new ActionItem("Create Column", "Adds the column " + pColumn.Name + " to " + pTable.Name, pTable.Name, delegate { pTable.Columns.Add(pColumn); }, pTable);
		}
	}

	/// <summary>
	/// Reads the schema of the store's database through the database's provider and puts the tables and
	/// relations it read into the store, in place of those it had.
	/// </summary>
	public class ImportDBSchemaAction : IActionItem
	{
		private readonly DataStore _dataStore;

		public ImportDBSchemaAction(DataStore pDataStore)
		{
			_dataStore = pDataStore;
		}

		public string Name
		{
			get { return "Import DB Schema"; }
		}

		public void Execute()
		{
			DataStore vImported = _dataStore.Database.Provider.ImportDataStore(_dataStore.Database, _dataStore);
			_dataStore.Tables.Clear();
			foreach (Table vTable in vImported.Tables)
			{
				vTable.DataStore = _dataStore;
				_dataStore.Tables.Add(vTable);
			}
			_dataStore.Relations.Clear();
			_dataStore.Relations.AddRange(vImported.Relations);
			_dataStore.InvokeConnectionStateChangeEvent();
			if (Utils.EventService != null)
			{
				Utils.EventService.RaiseEvent(new Generic.Events.EntityEvents.EntityRefreshEvent(_dataStore));
			}
		}
	}
}
