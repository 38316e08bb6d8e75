// Stand-in for SQL-DMO (SQLDMO, the COM object model of SQL Server's client tools), which no registry serves.
// It holds only what the SQL Server connection builder calls: the servers that answer on this machine,
// and a server's major version and databases. It asks the SQL Server Browser of this machine (SSRP, UDP 1434)
// for its instances, and reads the rest through SqlClient; what it can't reach it reports by an exception.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SQLDMO
{
	/// <summary>A list of names.</summary>
	public class NameList : List<string>
	{
	}

	/// <summary>The SQL-DMO application object.</summary>
	public class ApplicationClass
	{
		/// <summary>How long the SQL Server Browser is waited for, in milliseconds.</summary>
		private const int BrowserTimeout = 1000;

		/// <summary>
		/// The SQL Server instances that the SQL Server Browser of this machine announces ("HOST" for the default
		/// instance, "HOST\INSTANCE" for the others); empty when no browser answers.
		/// </summary>
		public NameList ListAvailableSQLServers()
		{
			NameList vResult = new NameList();
			using (UdpClient vClient = new UdpClient())
			{
				vClient.Client.ReceiveTimeout = BrowserTimeout;
				vClient.Send(new byte[] { 0x03 }, 1, "localhost", 1434);
				IPEndPoint vFrom = null;
				byte[] vAnswer;
				try
				{
					vAnswer = vClient.Receive(ref vFrom);
				}
				catch (SocketException)
				{
					return vResult;
				}
				// SVR_RESP: 0x05, the length (2 bytes), then "ServerName;H;InstanceName;I;...;;" for each instance.
				string[] vParts = Encoding.ASCII.GetString(vAnswer, 3, vAnswer.Length - 3).Split(';');
				string vServer = null;
				for (int i = 0; i + 1 < vParts.Length; i += 2)
				{
					if (vParts[i] == "ServerName")
						vServer = vParts[i + 1];
					else if (vParts[i] == "InstanceName")
						vResult.Add(vParts[i + 1] == "MSSQLSERVER" ? vServer : vServer + "\\" + vParts[i + 1]);
					else if (vParts[i] == "")
						i--;
				}
			}
			return vResult;
		}
	}

	/// <summary>A database of a server.</summary>
	public class Database
	{
		private readonly string _name;

		public Database(string pName)
		{
			_name = pName;
		}

		public string Name
		{
			get { return _name; }
		}
	}

	/// <summary>A SQL Server.</summary>
	public interface SQLServer
	{
		/// <summary>Logs in to the server (SQL Server authentication) and reads its version and databases.</summary>
		void Connect(string pServerName, string pLogin, string pPassword);
		int VersionMajor { get; }
		List<Database> Databases { get; }
	}

	/// <summary>A SQL Server reached through SqlClient.</summary>
	public class SQLServerClass : SQLServer
	{
		private int _versionMajor;
		private readonly List<Database> _databases = new List<Database>();

		public void Connect(string pServerName, string pLogin, string pPassword)
		{
			SqlConnectionStringBuilder vBuilder = new SqlConnectionStringBuilder();
			vBuilder.DataSource = pServerName;
			vBuilder.InitialCatalog = "master";
			vBuilder.UserID = pLogin;
			vBuilder.Password = pPassword;
			using (SqlConnection vConnection = new SqlConnection(vBuilder.ConnectionString))
			{
				vConnection.Open();
				_versionMajor = int.Parse(vConnection.ServerVersion.Split('.')[0]);
				_databases.Clear();
				using (SqlDataReader vReader = new SqlCommand("SELECT name FROM master..sysdatabases ORDER BY name", vConnection).ExecuteReader())
				{
					while (vReader.Read())
						_databases.Add(new Database(vReader.GetString(0)));
				}
			}
		}

		public int VersionMajor
		{
			get { return _versionMajor; }
		}

		public List<Database> Databases
		{
			get { return _databases; }
		}
	}
}
