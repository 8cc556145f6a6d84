// Stand-in for the maker's database web service (a SOAP proxy in the original): it runs the SQL
// it is given on a local SQLite database, CylerioWeb.db beside the program, whose tables
// CylerioWeb.sql creates. Url comes from the CYLERIO_WEB_URL setting (default: this machine).
using System;
using System.Data;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Web.Services;
using System.Web.Services.Protocols;
using Mono.Data.Sqlite;

namespace Cylerio.Support.DB
{
	[WebServiceBinding(Name="DBAccessSoap", Namespace="http://vendor.example/webservices/")]
	public class DBAccess : SoapHttpClientProtocol
	{
		private delegate DataSet SelectHandler(string sql);

		public DBAccess()
		{
			Url = Environment.GetEnvironmentVariable("CYLERIO_WEB_URL") ?? "http://localhost/DBAccess";
			Timeout = 30000;
		}

		private static SqliteConnection Open()
		{
			string dir = Path.GetDirectoryName(typeof(DBAccess).Assembly.Location);
			SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(dir, "CylerioWeb.db"));
			con.Open();
			using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(dir, "CylerioWeb.sql")), con))
				cmd.ExecuteNonQuery();
			return con;
		}

		public DataSet Select(string sql)
		{
			DataSet ds = new DataSet();
			using (SqliteConnection con = Open())
			using (SqliteDataAdapter da = new SqliteDataAdapter(sql, con))
				da.Fill(ds);
			return ds;
		}

		public IAsyncResult BeginSelect(string sql, AsyncCallback callback, object asyncState)
		{
			return new SelectHandler(Select).BeginInvoke(sql, callback, asyncState);
		}

		public DataSet EndSelect(IAsyncResult asyncResult)
		{
			return ((SelectHandler)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}

		public void Update(string sql)
		{
			using (SqliteConnection con = Open())
			using (SqliteCommand cmd = new SqliteCommand(sql, con))
				cmd.ExecuteNonQuery();
		}
	}
}
