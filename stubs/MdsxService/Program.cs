// Stand-in for the real back-end service at {ServiceHost}/mdsx.aspx, which these machines don't
// have. It takes MySqlDataManager's DES-encoded JSON request, runs its command with its
// parameters on a SQLite database file (setting "Database", e.g. --Database=mdsx.db) and answers
// with a plain JSON JsonResponseData. Start it with --urls http://127.0.0.1:PORT.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using MyControls;

WebApplication app = WebApplication.CreateBuilder(args).Build();
string database = app.Configuration["Database"] ?? "mdsx.db";

app.MapPost("/mdsx.aspx", async (HttpRequest request) =>
{
	string body = await new StreamReader(request.Body).ReadToEndAsync();
	DbServiceData sd = new DbServiceData();
	sd.databind(new JsonResponseData(SerializeManager.DeSerialize(body, true)).data);
	JsonResponseData answer = new JsonResponseData();
	try
	{
		answer.data = Run(sd, database);
		answer.success = true;
	}
	catch (Exception ex)
	{
		answer.message = ex.Message;
	}
	return Results.Text(SerializeManager.Serialize(answer), "application/json");
});
app.Run();

static object Run(DbServiceData sd, string database)
{
	using (SqliteConnection con = new SqliteConnection("Data Source=" + database))
	{
		con.Open();
		SqliteCommand cmd = con.CreateCommand();
		// SQLite has no TOP: "SELECT [DISTINCT] TOP n ..." runs as "SELECT [DISTINCT] ... LIMIT n".
		cmd.CommandText = Regex.Replace(sd.commandtext, @"^\s*SELECT\s+(DISTINCT\s+)?TOP\s+(\d+)\s+(.*)$", "SELECT $1$3 LIMIT $2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		foreach (MyDbParameter p in sd.dataparams)
		{
			DbParameter dp = p.GetParameter(cmd);
			// The client sends Size 0 for "no size given"; SQLite would cut a text to that size.
			if (dp.Size == 0)
				dp.Size = -1;
			cmd.Parameters.Add(dp);
		}
		string action = sd.actionname.ToLowerInvariant();
		switch (action)
		{
			case "getdata":
			case "getlist":
				List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						Dictionary<string, object> row = new Dictionary<string, object>();
						for (int i = 0; i < r.FieldCount; i++)
							row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
						rows.Add(row);
					}
				}
				if (action == "getlist")
					return rows;
				return rows.Count > 0 ? rows[0] : null;
			case "executescalar":
				object value = cmd.ExecuteScalar();
				return value == DBNull.Value ? null : value;
			case "executenonquery":
				return cmd.ExecuteNonQuery();
			default:
				throw new Exception("Unknown action: " + sd.actionname);
		}
	}
}
