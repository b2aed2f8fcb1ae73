/*
 * Integration tests run MySqlDataManager against the MdsxService process backed by SQLite, and
 * unit tests cover its static SQL-building helpers, SqlDataType and MyDbParameter. MdsxServer is
 * an xUnit class fixture: one service process serves every test in DataTests and is killed after
 * the last one. xUnit builds a new DataTests for each test, so the constructor rebuilds table t
 * every time and no test sees another's changes. Expected values reflect what SQLite returns
 * through the service's JSON round trip. DataRuleTests needs no server.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using MyControls;
using Xunit;

namespace MyControls.Tests
{
	/// <summary>
	/// Starts the mdsx.aspx replacement from stubs/ on a free loopback port, with its own database file.
	/// </summary>
	public class MdsxServer : IDisposable
	{
		public string Host;
		/// <summary>
		/// Each fixture gets its own temporary file, so separate runs never share a table.
		/// </summary>
		private string database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
		private Process process;

		public MdsxServer()
		{
			// Port 0 makes the system pick a free port. The listener is stopped again so the
			// service can bind that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			Host = "http://127.0.0.1:" + port;
			// The relative MdsxService.dll is resolved from the test output folder.
			process = Process.Start(new ProcessStartInfo("dotnet", "MdsxService.dll --urls " + Host + " --Database=" + database + " --Logging:LogLevel:Default=Warning") { WorkingDirectory = AppContext.BaseDirectory });
			// This polls up to 300 times at 100 ms, about 30 seconds, until the port accepts a
			// connection. If it never does, the constructor still returns, and the tests fail at
			// their first request.
			for (int i = 0; i < 300; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", port).Dispose();
					return;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
		}

		public void Dispose()
		{
			// WaitForExit lets the process release the database file before File.Delete.
			process.Kill();
			process.WaitForExit();
			File.Delete(database);
		}
	}

	[Serializable]
	public class Row : BaseDataClass
	{
		public int Id { get; set; }
		public string Ad { get; set; }
		public double Fiyat { get; set; }
		public int sira { get; set; }
		/// <summary>
		/// Each column is read under keyprefix plus the property name, which is what lets LoadList
		/// with "p_" fill Id and Ad.
		/// </summary>
		public override void databind(object objdata, string keyprefix)
		{
			SetPropertyValue(objdata, keyprefix, "Id", this);
			SetPropertyValue(objdata, keyprefix, "Ad", this);
			SetPropertyValue(objdata, keyprefix, "Fiyat", this);
			SetPropertyValue(objdata, keyprefix, "sira", this);
		}
	}

	public class DataTests : IClassFixture<MdsxServer>
	{
		private MySqlDataManager db;

		/// <summary>
		/// A fresh table t with rows (1, Kalem, 1.5, 1), (2, Defter, 2.5, 2), (3, Silgi, 3.5, 3).
		/// </summary>
		public DataTests(MdsxServer server)
		{
			MyHelperData helper = new MyHelperData();
			helper.mdmx.ServiceHost = server.Host;
			db = helper.mdmx;
			Run("DROP TABLE IF EXISTS t");
			Run("CREATE TABLE t (Id int PRIMARY KEY, Ad varchar(50), Fiyat decimal(18,2), sira int)");
			string[] names = { "Kalem", "Defter", "Silgi" };
			for (int i = 1; i <= 3; i++)
			{
				db.dataparams.Clear();
				// The true flag marks Id as the key. Update and Delete use it to pick the row, and
				// they fail without it, as CommandTextErrorsWithoutParametersOrPrimaryKey shows.
				db.dataparams.Add("Id", DbType.Int32, i, true);
				db.dataparams.Add("Ad", DbType.String, names[i - 1]);
				// i + 0.5 gives 1.5, 2.5 and 3.5, the values the minimum and maximum test expects.
				db.dataparams.Add("Fiyat", DbType.Double, i + 0.5);
				db.dataparams.Add("sira", DbType.Int32, i);
				db.ExecuteNonQuery("t", DbCommandBehavior.Insert);
			}
		}

		private void Run(string sql)
		{
			// Clearing first keeps parameters left over from the inserts out of raw SQL.
			db.dataparams.Clear();
			db.CommandText = sql;
			db.ExecuteNonQuery();
		}

		private object Scalar(string sql)
		{
			db.dataparams.Clear();
			db.CommandText = sql;
			return db.ExecuteScalar();
		}

		[Fact]
		public void ExecuteNonQueryRunsTheCommand()
		{
			Run("UPDATE t SET Ad='x' WHERE Id=1");
			Assert.Equal("x", Scalar("SELECT Ad FROM t WHERE Id=1"));
		}

		[Fact]
		public void ExecuteScalarAnswersValueOrNullOnError()
		{
			Assert.Equal(3, Scalar("SELECT COUNT(*) FROM t"));
			// Both a missing row and a failing statement come back as null rather than throwing.
			Assert.Null(Scalar("SELECT Ad FROM t WHERE Id=9"));
			Assert.Null(Scalar("SELECT nothing FROM missing"));
		}

		[Fact]
		public void ExecuteNonQueryByBehaviourUpdatesAndDeletes()
		{
			Assert.Equal("Defter", Scalar("SELECT Ad FROM t WHERE Id=2"));
			db.dataparams.Clear();
			db.dataparams.Add("Id", DbType.Int32, 2, true);
			// GetParameter trims strings, so the stored value is "Kitap".
			db.dataparams.Add("Ad", DbType.String, " Kitap ");
			// DbParameterIgnore.Update leaves sira out of the UPDATE, so it stays 2.
			db.dataparams.Add("sira", DbType.Int32, 7, false, false, DbParameterIgnore.Update);
			db.ExecuteNonQuery("t", DbCommandBehavior.Update);
			Assert.Equal("Kitap", Scalar("SELECT Ad FROM t WHERE Id=2"));
			Assert.Equal(2, Scalar("SELECT sira FROM t WHERE Id=2"));
			db.dataparams.Clear();
			db.dataparams.Add("Id", DbType.Int32, 3, true);
			// With only the key parameter, the DELETE removes row 3, taking the count from 3 to 2.
			db.ExecuteNonQuery("t", DbCommandBehavior.Delete);
			Assert.Equal(2, Scalar("SELECT COUNT(*) FROM t"));
		}

		[Fact]
		public void GetDataBindsFirstRowOrGivesNull()
		{
			db.dataparams.Clear();
			db.dataparams.Add("Id", DbType.Int32, 2);
			db.CommandText = "SELECT * FROM t WHERE Id=@Id";
			Row row = (Row)db.GetData<Row>();
			Assert.Equal("Defter", row.Ad);
			Assert.Equal(2.5, row.Fiyat);
			// The @Id parameter is still in dataparams but the new text does not use it. No row
			// matches, so GetData gives null.
			db.CommandText = "SELECT * FROM t WHERE Id=9";
			Assert.Null(db.GetData<Row>());
		}

		[Fact]
		public void LoadListBindsTheRowsAsked()
		{
			db.dataparams.Clear();
			db.CommandText = "SELECT * FROM t ORDER BY Id DESC";
			MyList<Row> list = new MyList<Row>();
			db.LoadList<Row>(list);
			Assert.Equal("Silgi,Defter,Kalem", list.ToString("Ad"));
			list.Clear();
			// The rows are ordered Silgi, Defter, Kalem. A zero-based start of 1 with count 1
			// gives Defter, and a start of -1 with count 2 gives the first two rows.
			db.LoadList<Row>(list, 1, 1);
			Assert.Equal("Defter", list.ToString("Ad"));
			list.Clear();
			db.LoadList<Row>(list, -1, 2);
			Assert.Equal("Silgi,Defter", list.ToString("Ad"));
			list.Clear();
			// The p_ aliases bind through the prefix. MyList.ToString joins the named property
			// with commas.
			db.CommandText = "SELECT Id AS p_Id, Ad AS p_Ad FROM t ORDER BY Id";
			db.LoadList<Row>(list, "p_");
			Assert.Equal("1,2,3", list.ToString("Id"));
			Assert.Equal("Kalem", list[0].Ad);
		}

		[Fact]
		public void DeleteOverloads()
		{
			// The count goes 3, 2, 2, 1, 0. A two-column delete needs both values to match, so
			// Defter with sira 3 removes nothing. The StringList delete removes every row matching
			// any value, leaving only b.
			db.Delete("t", "Id", 1);
			Assert.Equal(2, Scalar("SELECT COUNT(*) FROM t"));
			db.Delete("t", "Ad", "sira", "Defter", 3);
			Assert.Equal(2, Scalar("SELECT COUNT(*) FROM t"));
			db.Delete("t", "Ad", "sira", "Defter", 2);
			Assert.Equal(1, Scalar("SELECT COUNT(*) FROM t"));
			db.Delete("t", "Ad", "sira", "Id", "Silgi", 3, 3);
			Assert.Equal(0, Scalar("SELECT COUNT(*) FROM t"));
			Run("INSERT INTO t (Id, Ad) VALUES (5, 'a'), (6, 'b'), (7, 'c')");
			db.Delete("t", "Ad", new StringList() { "a", "c" });
			Assert.Equal("b", Scalar("SELECT Ad FROM t"));
		}

		[Fact]
		public void UpdateOrderMovesRowBeforeFirst()
		{
			db.UpdateOrder("t", "Id", "3");
			// The smallest sira was 1, and row 3 ends at 0, ahead of it.
			Assert.Equal(0, Scalar("SELECT sira FROM t WHERE Id=3"));
		}

		[Fact]
		public void GetMinAndMaxValue()
		{
			// SQLite returns 1.5 as a double. After JSON, SerializeManager.ToObject fails the
			// Int32 and Int64 reads and falls back to GetDecimal, which gives 1.5m.
			Assert.Equal(1.5m, db.GetMinValue("t", "Fiyat"));
			Assert.Equal(3.5m, db.GetMaxValue("t", "Fiyat"));
			// An empty column name gives null.
			Assert.Null(db.GetMaxValue("t", ""));
		}

		[Fact]
		public void CommandTextErrorsWithoutParametersOrPrimaryKey()
		{
			db.dataparams.Clear();
			// An Insert with no parameters fails, and so does an Update or Delete with parameters
			// but no key among them.
			Assert.Contains("Parameters not defined", Assert.Throws<Exception>(() => db.ExecuteNonQuery("t", DbCommandBehavior.Insert)).Message);
			db.dataparams.Add("Ad", DbType.String, "x");
			Assert.Contains("update error", Assert.Throws<Exception>(() => db.ExecuteNonQuery("t", DbCommandBehavior.Update)).Message);
			Assert.Contains("delete error", Assert.Throws<Exception>(() => db.ExecuteNonQuery("t", DbCommandBehavior.Delete)).Message);
		}
	}

	public class DataRuleTests
	{
		[Fact]
		public void AddParametersFromStringListStopsAtThirty()
		{
			StringList values = new StringList();
			// Of 35 values, only v0 to v29 become parameters, OR-joined on the table-qualified
			// column inside " AND ( ... )".
			for (int i = 0; i < 35; i++)
				values.Add("v" + i);
			StringBuilder sb = new StringBuilder();
			MyDbParameterCollectionn ps = new MyDbParameterCollectionn();
			MySqlDataManager.AddParametersFromStringList(sb, "t", "Ad", DbType.String, ps, values);
			Assert.Equal(30, ps.Count);
			Assert.Equal("v29", ps[29].Value);
			Assert.StartsWith(" AND ( t.Ad=@Ad0 OR ", sb.ToString());
			Assert.EndsWith(" t.Ad=@Ad29 )", sb.ToString());
		}

		[Fact]
		public void AddDateSqlStringBounds()
		{
			StringBuilder sb = new StringBuilder();
			MyDbParameterCollectionn ps = new MyDbParameterCollectionn();
			// A DateTime.MinValue bound is skipped, so two MinValues append nothing. The end
			// becomes the last tick of its day and the start the midnight of its day, for example
			// 2024-05-01 09:00 becomes 2024-05-01.
			MySqlDataManager.AddDateSqlString(sb, ps, "Tarih", DateTime.MinValue, DateTime.MinValue);
			Assert.Equal("", sb.ToString());
			MySqlDataManager.AddDateSqlString(sb, ps, "Tarih", DateTime.MinValue, new DateTime(2024, 5, 6, 10, 0, 0));
			Assert.Equal(" AND (Tarih<@Tarih_end)", sb.ToString());
			Assert.Equal(new DateTime(2024, 5, 7).AddTicks(-1), Assert.Single(ps).Value);
			sb.Clear();
			ps.Clear();
			MySqlDataManager.AddDateSqlString(sb, ps, "Tarih", new DateTime(2024, 5, 1, 9, 0, 0), new DateTime(2024, 5, 6));
			Assert.Equal(" AND (Tarih>=@Tarih_start AND Tarih<@Tarih_end)", sb.ToString());
			Assert.Equal(new DateTime(2024, 5, 1), ps[0].Value);
		}

		[Fact]
		public void SqlDataTypeConvertByProvider()
		{
			// OLEDB ignores the size for strings, and MYSQL with no size gives longtext. MSSQL
			// Double ignores the size 6. Provider names ignore case, and a Guid is stored as
			// varchar(50).
			Assert.Equal("text", SqlDataType.Convert("OLEDB", DbType.String, 300));
			Assert.Equal("longtext", SqlDataType.Convert("MYSQL", DbType.String));
			Assert.Equal("varchar(300)", SqlDataType.Convert("MSSQL", DbType.String, 300));
			Assert.Equal("int(11)", SqlDataType.Convert("MYSQL", DbType.Int32, 11));
			Assert.Equal("int", SqlDataType.Convert("MSSQL", DbType.Int16, 11));
			Assert.Equal("decimal(18,4)", SqlDataType.Convert("MSSQL", DbType.Double, 6));
			Assert.Equal("double(18,2)", SqlDataType.Convert("mysql", DbType.Decimal));
			Assert.Equal("tinyint(1)", SqlDataType.Convert("MYSQL", DbType.Boolean));
			Assert.Equal("bit", SqlDataType.Convert("MSSQL", DbType.Boolean));
			Assert.Equal("datetime", SqlDataType.Convert("OLEDB", DbType.Date));
			Assert.Equal("varchar(50)", SqlDataType.Convert("MSSQL", DbType.Guid));
		}

		[Fact]
		public void HasColumnIgnoresCase()
		{
			using (SqliteConnection con = new SqliteConnection("Data Source=:memory:"))
			{
				con.Open();
				SqliteCommand cmd = con.CreateCommand();
				cmd.CommandText = "SELECT 1 AS Ad, 2 AS sira";
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					// Column names are matched ignoring case.
					Assert.True(MySqlDataManager.HasColumn(r, "AD"));
					Assert.False(MySqlDataManager.HasColumn(r, "Id"));
				}
			}
		}

		[Fact]
		public void GetParameterNormalisesValues()
		{
			SqliteCommand cmd = new SqliteCommand();
			Func<MyDbParameter, System.Data.Common.DbParameter> get = p => p.GetParameter(cmd);
			// Empty text, blank date text and DateTime.MinValue become DBNull, and so does
			// MinValue plus 5 hours. Dates lose milliseconds. DbType.Object takes its type from
			// the value: DateTime, Int32 or Double, and String for a bool. Boolean parses "True"
			// to true.
			Assert.Equal(DBNull.Value, get(new MyDbParameter("a", "")).Value);
			Assert.Equal("ab", get(new MyDbParameter("a", "  ab ")).Value);
			Assert.Equal(DBNull.Value, get(new MyDbParameter("a", DbType.Date, "  ")).Value);
			Assert.Equal(DBNull.Value, get(new MyDbParameter("a", DateTime.MinValue)).Value);
			Assert.Equal(DBNull.Value, get(new MyDbParameter("a", DbType.DateTime, DateTime.MinValue.AddHours(5))).Value);
			Assert.Equal(new DateTime(2024, 5, 6, 10, 15, 30), get(new MyDbParameter("a", new DateTime(2024, 5, 6, 10, 15, 30, 456))).Value);
			Assert.Equal(DbType.DateTime, get(new MyDbParameter("a", new DateTime(2024, 5, 6, 10, 15, 30))).DbType);
			Assert.Equal(DbType.DateTime, get(new MyDbParameter("a", DbType.Object, new DateTime(2024, 5, 6, 10, 15, 30))).DbType);
			Assert.Equal(DbType.Int32, get(new MyDbParameter("a", DbType.Object, 5)).DbType);
			Assert.Equal(DbType.Double, get(new MyDbParameter("a", DbType.Object, 2.5)).DbType);
			Assert.Equal(DbType.String, get(new MyDbParameter("a", DbType.Object, true)).DbType);
			Assert.Equal(DBNull.Value, get(new MyDbParameter("a", DbType.Object, null)).Value);
			Assert.Equal(true, get(new MyDbParameter("a", DbType.Boolean, "True")).Value);
		}
	}
}
