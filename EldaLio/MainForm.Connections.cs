using System;
using System.Drawing;
using System.Windows.Forms;
using EldaLio.Database.MsSql;
using EldaLio.Database.Oracle;
using EldaLio.Database.Sybase;
using EldaLio.DBProviders;
using EldaLio.Framework.DBRepository;

namespace EldaLio
{
	/// <summary>
	/// The main window's Database menu: opens the connection builder of a provider on the data store it edits
	/// (one store a provider, kept while the program runs), and shows in the status bar what the store holds.
	/// </summary>
	internal partial class MainForm
	{
		private DataStore _msSqlStore;
		private DataStore _oracleStore;
		private DataStore _sybaseStore;

		/// <summary>Adds the Database menu to the main menu (made here when the window has none).</summary>
		protected override void OnLoad(EventArgs e)
		{
			ToolStripMenuItem vMenu = new ToolStripMenuItem("&Database");
			vMenu.DropDownItems.Add("&SQL Server connection...", null, OpenMsSqlConnection);
			vMenu.DropDownItems.Add("&Oracle connection...", null, OpenOracleConnection);
			vMenu.DropDownItems.Add("Sybase &ASE connection...", null, OpenSybaseConnection);
			if (MainMenuStrip == null)
			{
				MainMenuStrip = new MenuStrip();
				Controls.Add(MainMenuStrip);
			}
			MainMenuStrip.Items.Add(vMenu);
			base.OnLoad(e);
		}

		private void OpenMsSqlConnection(object sender, EventArgs e)
		{
			if (_msSqlStore == null)
			{
				_msSqlStore = NewDataStore("SQL Server");
				_msSqlStore.Database = new MsSqlDatabase(_msSqlStore, new MsSqlProvider());
			}
			ShowConnectionBuilder(_msSqlStore, new MsSqlConnectionBuilder(_msSqlStore, (MsSqlProvider)_msSqlStore.Database.Provider));
		}

		private void OpenOracleConnection(object sender, EventArgs e)
		{
			if (_oracleStore == null)
			{
				_oracleStore = NewDataStore("Oracle");
				_oracleStore.Database = new OracleDatabase(new OracleProvider());
			}
			ShowConnectionBuilder(_oracleStore, new OracleConnectionBuilder(_oracleStore, (OracleProvider)_oracleStore.Database.Provider));
		}

		private void OpenSybaseConnection(object sender, EventArgs e)
		{
			if (_sybaseStore == null)
			{
				_sybaseStore = NewDataStore("Sybase ASE");
				_sybaseStore.Database = new EldaLio.Framework.Database.Database(new SybaseProvider());
			}
			ShowConnectionBuilder(_sybaseStore, new SybaseConnectionBuilder(_sybaseStore, (SybaseProvider)_sybaseStore.Database.Provider));
		}

		private DataStore NewDataStore(string pName)
		{
			DataStore vStore = new DataStore();
			vStore.Name = pName;
			vStore.ConnectionStateEvent += delegate
			{
				ShowText(string.Format("{0}: {1} tables and views, {2} relations", vStore.Name, vStore.Tables.Count, vStore.Relations.Count));
			};
			return vStore;
		}

		private void ShowConnectionBuilder(DataStore pStore, UserControl pBuilder)
		{
			using (Form vForm = new Form())
			{
				vForm.Text = pStore.Name + " connection";
				vForm.FormBorderStyle = FormBorderStyle.FixedDialog;
				vForm.StartPosition = FormStartPosition.CenterParent;
				// Close takes the focus from the builder, whose Leave saves the settings.
				Button vClose = new Button();
				vClose.Text = "Close";
				vClose.DialogResult = DialogResult.OK;
				vClose.Dock = DockStyle.Bottom;
				pBuilder.Dock = DockStyle.Fill;
				vForm.ClientSize = new Size(pBuilder.Width, pBuilder.Height + vClose.Height);
				vForm.Controls.Add(pBuilder);
				vForm.Controls.Add(vClose);
				vForm.ShowDialog(this);
			}
		}
	}
}
