/*
 * Builds SQL command text and parameter lists and posts them to a remote HTTP service instead of
 * running them on a local connection. Results come back as serialized text and are deserialized;
 * GetData and LoadList then bind the returned data into new objects. Every request reads the
 * instance's current CommandText and dataparams through UploadString, so callers set both before
 * calling a query or execute method. The Delete, UpdateOrder and behavior-based ExecuteNonQuery
 * methods overwrite those two members as they work. The static helpers append AND clauses and
 * their matching parameters to a caller's StringBuilder and collection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net;
using System.Text;
using System.Xml.Serialization;

namespace MyControls
{
	public class MySqlDataManager
	{
		/// <summary>
		/// Set by the two-argument constructor; when true, the constructor leaves ConnectionString
		/// null.
		/// </summary>
		public bool IsMobileApp = false;
		/// <summary>
		/// Copied into every outgoing request by UploadString.
		/// </summary>
		public bool IsLocal = false;

		#region property_fields

		/// <summary>
		/// Scratch slot that the Delete and UpdateOrder methods reuse to hold the parameter just
		/// built before they add it to dataparams.
		/// </summary>
		MyDbParameter _param = null;
		string _CommandText = null;
		/// <summary>
		/// Backing field for dataparams; the getter creates it on first read when
		/// StringHelper.IsNull reports it unset.
		/// </summary>
		MyDbParameterCollectionn _Parameters = null;

		string ConnectionString { get; set; }
		public string DbName { get; set; }
		/// <summary>
		/// Base address for every request; UploadString appends a fixed page path to it. The user
		/// name and password below are placed in each request envelope.
		/// </summary>
		public string ServiceHost { get; set; } = null;
		public string ServiceUserName { get; set; } = null;
		public string ServicePassword { get; set; } = null;

		#endregion

		#region constructorsetc

		public MySqlDataManager(string connectionstring) : this(connectionstring, false)
		{

		}

		/// <summary>
		/// When IsMobileApp is true, the connection string argument is not stored.
		/// </summary>
		public MySqlDataManager(string connectionstring, bool IsMobileApp)
		{
			this.IsMobileApp = IsMobileApp;
			if (!IsMobileApp)
				ConnectionString = connectionstring;
		}

		public string CommandText
		{
			get { return _CommandText; }
			set { _CommandText = value; }
		}

		/// <summary>
		/// Shared parameter list sent with every request. ExecuteNonQuery(TableName, Behavior)
		/// replaces it with a filtered copy, so after that call it no longer holds the caller's
		/// original list.
		/// </summary>
		public MyDbParameterCollectionn dataparams
		{
			get
			{
				if (StringHelper.IsNull(_Parameters))
				{
					_Parameters = new MyDbParameterCollectionn();
				}

				return _Parameters;
			}

			set { _Parameters = value; }
		}

		#endregion

		#region getdata
		/// <summary>
		/// Returns null when the response carries no data. Otherwise it returns a new TData bound
		/// from that data.
		/// </summary>
		public object GetData<TData>()
		{
			return GetData<TData>(-1);
		}

		/// <summary>
		/// TData needs a public parameterless constructor and must derive from BaseDataClass, or
		/// Activator or the cast throws.
		/// </summary>
		private object GetData<TData>(int Index)
		{
			object _dbobject = null;
			BaseDataClass _dataobject;
			DbServiceData dbservicedata = new DbServiceData();
			dbservicedata.actionname = "GetData";
			dbservicedata.typename = typeof(TData).FullName;
			string _responsestring = UploadString(dbservicedata);

			object _dbobjectsresponse = SerializeManager.DeSerialize(_responsestring, false);
			JsonResponseData responsedata = new JsonResponseData(_dbobjectsresponse);

			if(StringHelper.NotNull(responsedata.data))
			{
				_dbobject = Activator.CreateInstance(typeof(TData));
				if (StringHelper.NotNull(_dbobject))
				{
					_dataobject = (BaseDataClass)_dbobject;
					_dataobject.databind(responsedata.data, "");
				}
			}
			return _dbobject; 
		}
		#endregion

		#region getlist
		/// <summary>
		/// Passing -1 for both StartIndex and Count turns paging off, so every returned row is
		/// added.
		/// </summary>
		public void LoadList<TData>(object objlist)
		{
			LoadList<TData>(objlist, -1, -1);
		}

		public void LoadList<TData>(object objlist, string keyprefix)
		{
			LoadList<TData>(objlist, -1, -1, keyprefix);
		}

		public void LoadList<TData>(object objlist, int StartIndex, int Count)
		{
			LoadList<TData>(objlist, StartIndex, Count, "");
		}

		/// <summary>
		/// objlist must implement IList, and its runtime type name is sent as listtypename. Rows
		/// are appended to the list, which is never cleared first.
		/// </summary>
		public void LoadList<TData>(object objlist, int StartIndex, int Count, string keyprefix)
		{
			object _dbobject = null;
			BaseDataClass _dataobject = null;

			DbServiceData dbservicedata = new DbServiceData();
			dbservicedata.actionname = "GetList";
			dbservicedata.listtypename = objlist.GetType().FullName;
			dbservicedata.typename = typeof(TData).FullName;
			string _responsestring = UploadString(dbservicedata);

			object _dbobjectsresponse = SerializeManager.DeSerialize(_responsestring, false);
			JsonResponseData responsedata = new JsonResponseData(_dbobjectsresponse);

			if (StringHelper.NotNull(responsedata.data))
			{
				int _rowindex = -1;
				foreach(object _obj in StringHelper.ToObjectArray(responsedata.data))
				{
					_rowindex++;
					// Paging example: StartIndex 2 and Count 3 keep rows 2, 3 and 4, and row 5 is
					// skipped because 5 >= Max(2,0)+3. With StartIndex -1 and Count 3, Max gives
					// 0, so rows 0 to 2 are kept. A Count of -1 removes the upper bound.
					if (_rowindex < StartIndex || (Count > -1 && _rowindex >= Math.Max(StartIndex, 0) + Count))
						continue;
					_dbobject = Activator.CreateInstance(typeof(TData));

					if (StringHelper.NotNull(_dbobject))
					{
						_dataobject = (BaseDataClass)_dbobject;
						_dataobject.databind(_obj, keyprefix);
						((IList)objlist).Add(_dataobject);
					}
				}
			}
		}
		#endregion

		#region Utility Methods

		public static void AddParametersFromStringList(StringBuilder commandText, string tableName, string columnName, DbType dbtype, MyDbParameterCollectionn serviceparams, StringList slist)
		{
			if (!StringHelper.IsNull(slist))
				if (slist.Count > 0)
				{
					commandText.Append(" AND (");

					for (int i = 0; i <= slist.Count - 1; i++)
					{
						if (i < 30)
						{
							commandText.AppendFormat(" {0}.{1}=@{1}{2}", tableName, columnName, i);
							serviceparams.Add(string.Format("{0}{1}", columnName, i), dbtype, slist[i]);

							// Adds OR only between items and never after index 29, so a 40-item
							// list closes right after @Col29.
							if (i < slist.Count - 1 && i < 29)
								commandText.Append(" OR ");
						}
					}
					commandText.Append(" )");
				}
		}

		#endregion

		#region ExecuteNonQuery------------------------------------------------------------------------

		/// <summary>
		/// Throws when dataparams is empty. Insert, Update and Delete each build text from
		/// dataparams into a fresh collection. Any other Behavior value returns without sending
		/// anything and leaves CommandText and dataparams as they were.
		/// </summary>
		public void ExecuteNonQuery(string TableName, int Behavior)
		{
			if (dataparams.Count == 0)
			{
				throw new Exception(string.Format("{0} parameter error... Parameters not defined.", TableName));
			}

			MyDbParameterCollectionn _InnerParameters = new MyDbParameterCollectionn();

			switch (Behavior)
			{
				case DbCommandBehavior.Insert:
					CommandText = GetInsertCommandText(TableName, _InnerParameters);
					break;

				case DbCommandBehavior.Update:
					CommandText = GetUpdateCommandText(TableName, _InnerParameters);
					break;

				case DbCommandBehavior.Delete:
					CommandText = GetDeleteCommandText(TableName, _InnerParameters);
					break;

				default:
					return;
			}

			// The swap must come after the builders run, because they iterate dataparams. Swapping
			// first would make them read the empty collection.
			dataparams = _InnerParameters;
			ExecuteNonQuery();
		}

		/// <summary>
		/// Wraps the request in a JsonResponseData envelope with the service credentials, the local
		/// flag, the current parameters and the command text. The envelope is serialized, passed
		/// through MySecurity.EncodeData and POSTed, and the raw response body is returned. The
		/// WebClient is disposed when the method exits, and network failures surface as WebClient
		/// exceptions.
		/// </summary>
		private string UploadString(DbServiceData sd)
		{
			using WebClient _wc = new WebClient();
			JsonResponseData data = new JsonResponseData();
			data.serialize = true;
			data.userName = ServiceUserName;
			data.password = ServicePassword;

			sd.IsLocal = IsLocal;
			sd.dataparams = dataparams;
			sd.commandtext = CommandText;

			data.data = sd;
			var _jsondata = SerializeManager.Serialize(data);
			var _encoded = MySecurity.EncodeData(_jsondata);

            #region "js service call"
            // The format string has a single placeholder, so the URL is the same for every call.
            // The action name travels only inside the posted body.
            string url = string.Format("{0}/mdsx.aspx", ServiceHost, sd.actionname);
            #endregion

            return _wc.UploadString(url, "POST", _encoded);
		}

		/// <summary>
		/// Returns the response's data field as deserialized, with no conversion.
		/// </summary>
		public object ExecuteScalar()
		{
			DbServiceData dbservicedata = new DbServiceData();
			dbservicedata.actionname = "ExecuteScalar";

			string _responsestring = UploadString(dbservicedata);

			object _dbobject = SerializeManager.DeSerialize(_responsestring, false);
			JsonResponseData responsedata = new JsonResponseData(_dbobject);
			return responsedata.data;
		}

		/// <summary>
		/// Sends the current CommandText and dataparams and discards the response body.
		/// </summary>
		public void ExecuteNonQuery()
		{
			DbServiceData dbservicedata = new DbServiceData();
			dbservicedata.actionname = "executenonquery";
			UploadString(dbservicedata);
		}
		#endregion

		#region Delete ------------------------------------------------------------------------

		/// <summary>
		/// Returns silently without a request when any argument is empty. Clearing dataparams first
		/// stops parameters from an earlier call from riding along.
		/// </summary>
		public void Delete(string TableName, string ColumnName, object value)
		{
			if (StringHelper.NullOrEmpty(TableName)) return;
			if (StringHelper.NullOrEmpty(ColumnName)) return;
			if (StringHelper.NullOrEmpty(value)) return;
			dataparams.Clear();

			_param = new MyDbParameter(ColumnName, value);
			dataparams.Add(_param);
			CommandText = string.Format("DELETE FROM {0} WHERE {1}=@{1} ", TableName, ColumnName);
			ExecuteNonQuery();
		}

		/// <summary>
		/// Sends one request per value, rebuilding the single parameter each time, so n values cost
		/// n round trips.
		/// </summary>
		public void Delete(string TableName, string ColumnName, StringList values)
		{
			if (StringHelper.NullOrEmpty(TableName)) return;
			if (StringHelper.NullOrEmpty(ColumnName)) return;
			if (StringHelper.IsNull(values) || values.Count == 0) return;

			foreach (object value in values)
			{
				dataparams.Clear();
				_param = new MyDbParameter(ColumnName, value);
				dataparams.Add(_param);
				CommandText = string.Format("DELETE FROM {0} WHERE {1}=@{1} ", TableName, ColumnName);
				ExecuteNonQuery();
			}
		}

		public void Delete(string TableName, string ColumnName1, string ColumnName2, string columnName3, object value1, object value2, object value3)
		{
			if (StringHelper.NullOrEmpty(TableName)) return;
			if (StringHelper.NullOrEmpty(ColumnName1)) return;
			if (StringHelper.NullOrEmpty(ColumnName2)) return;
			if (StringHelper.NullOrEmpty(columnName3)) return;
			if (StringHelper.IsNull(value1) || StringHelper.NullOrEmpty(value1)) return;
			if (StringHelper.IsNull(value2) || StringHelper.NullOrEmpty(value2)) return;
			if (StringHelper.IsNull(value3) || StringHelper.NullOrEmpty(value3)) return;

			dataparams.Clear();
			_param = new MyDbParameter(ColumnName1, value1);
			dataparams.Add(_param);

			_param = new MyDbParameter(ColumnName2, value2);
			dataparams.Add(_param);

			_param = new MyDbParameter(columnName3, value3);
			dataparams.Add(_param);

			CommandText = string.Format("DELETE FROM {0} WHERE {1}=@{1} AND {2}=@{2} AND {3}=@{3} ", TableName, ColumnName1, ColumnName2, columnName3);
			ExecuteNonQuery();

		}

		public void Delete(string TableName, string ColumnName1, string ColumnName2, object value1, object value2)
		{
			if (StringHelper.NullOrEmpty(TableName)) return;
			if (StringHelper.NullOrEmpty(ColumnName1)) return;
			if (StringHelper.NullOrEmpty(ColumnName2)) return;
			if (StringHelper.IsNull(value1) || StringHelper.NullOrEmpty(value1)) return;
			if (StringHelper.IsNull(value2) || StringHelper.NullOrEmpty(value2)) return;

			dataparams.Clear();
			_param = new MyDbParameter(ColumnName1, value1);
			dataparams.Add(_param);

			_param = new MyDbParameter(ColumnName2, value2);
			dataparams.Add(_param);

			CommandText = string.Format("DELETE FROM {0} WHERE {1}=@{1} AND {2}=@{2} ", TableName, ColumnName1, ColumnName2);
			ExecuteNonQuery();
		}
		#endregion

		#region UpdateOrder ------------------------------------------------------------------

		/// <summary>
		/// Reads the smallest sira in the table and sets the given row's sira to one less, moving
		/// it to the front of the ascending order. Example: a smallest value of 5 gives the row 4.
		/// An empty table or a non-numeric result becomes "0", giving -1.
		/// </summary>
		public void UpdateOrder(string TableName, string IDColumnName, string IDColumnValue)
		{
			if (StringHelper.NullOrEmpty(TableName)) return;
			if (StringHelper.NullOrEmpty(IDColumnName)) return;
			if (StringHelper.IsNull(IDColumnValue) || StringHelper.NullOrEmpty(IDColumnValue)) return;

			string sira = null;
			// Cleared so the scalar query goes out with no parameters.
			dataparams.Clear();
			CommandText = string.Format("SELECT TOP 1 sira FROM {0} ORDER BY sira ASC", TableName);

			sira = StringHelper.ToString(this.ExecuteScalar());

			if (StringHelper.NullOrEmpty(sira) || !StringHelper.IsNumeric(sira))
				sira = "0";

			dataparams.Clear();
			_param = new MyDbParameter(IDColumnName, IDColumnValue);

			// sira is added before the key parameter, and both names must match the placeholders
			// in the UPDATE text built below.
			dataparams.Add("sira", DbType.Int32, Convert.ToInt32(sira) - 1);
			dataparams.Add(_param);

			CommandText = string.Format("UPDATE {0} SET sira=@sira WHERE {1}=@{1}", TableName, IDColumnName);

			ExecuteNonQuery();
		}
		#endregion

		#region HasColumn ---------------------------------------------------------------------

		/// <summary>
		/// Compares every field name case-insensitively using the invariant culture and returns on
		/// the first match.
		/// </summary>
		public static bool HasColumn(DbDataReader r, string ColumnName)
		{ // finds if the column exists in this Reader Object
			for (int i = 0; i <= r.FieldCount - 1; i++)
			{
				if (r.GetName(i).Equals(ColumnName, StringComparison.InvariantCultureIgnoreCase))
					return true;
			}
			return false;
		}
		#endregion

		#region AddDateSqlstring ------------------------------------------------------------

		public static void AddDateSqlString(StringBuilder sb, MyDbParameterCollectionn serviceparams, string DateFieldName, DateTime startdate, DateTime enddate)
		{
			if (startdate.Equals(DateTime.MinValue) && enddate.Equals(DateTime.MinValue))
				return;

			sb.Append(" AND (");
			bool startadded = false;

			if (!startdate.Equals(DateTime.MinValue))
			{
				startadded = true;
				sb.AppendFormat("{0}>=@{0}_start", DateFieldName);
				serviceparams.Add(DateFieldName + "_start", DbType.DateTime, StringHelper.DateMinValue(startdate));
			}

			if (!enddate.Equals(DateTime.MinValue))
			{
				if (startadded) sb.Append(" AND ");

				sb.AppendFormat("{0}<@{0}_end", DateFieldName);
				serviceparams.Add(DateFieldName + "_end", DbType.DateTime, StringHelper.DateMaxValue(enddate));
			}

			sb.Append(")");
		}

		#endregion

		#region GetUpdateCommandText ------------------------------------------------------
		private string GetUpdateCommandText(string tableName, MyDbParameterCollectionn InnerParameters)
		{
			MyDbParameter keyparameter = dataparams.GetDbPrimaryKeyParameter();

			if (StringHelper.IsNull(keyparameter))
			{
				throw new Exception(string.Format("{0} update error... Primary key parameter not defined. ", tableName));
			}

			StringBuilder _sbUpdate = new StringBuilder();
			_sbUpdate.AppendFormat("UPDATE {0} SET ", tableName);

			foreach (MyDbParameter param in dataparams)
			{
				if (!param.IsPrimary && !(param.IgnoreParameter == DbParameterIgnore.Update) && !(param.IgnoreParameter == DbParameterIgnore.All))
				{
					_sbUpdate.AppendFormat("{0}=@{0},", param.ParameterName);
					InnerParameters.Add(param);
				}
			}

			InnerParameters.Add(keyparameter);
			return string.Format("{0} WHERE {1}=@{1}", _sbUpdate.ToString().TrimEnd(','), keyparameter.ParameterName);

		}


		#endregion

		#region GetInsertCommandText ---------------------------------------------------

		private string GetInsertCommandText(string tableName, MyDbParameterCollectionn InnerParameters)
		{
			StringBuilder _sbInsertFields = new StringBuilder();
			StringBuilder _sbInsertParameters = new StringBuilder();

			foreach (MyDbParameter param in dataparams)
			{
				if (!param.AutoIncrement && !(param.IgnoreParameter == DbParameterIgnore.Insert) && !(param.IgnoreParameter == DbParameterIgnore.All))
				{
					_sbInsertFields.AppendFormat("{0},", param.ParameterName);
					_sbInsertParameters.AppendFormat("@{0},", param.ParameterName);
					InnerParameters.Add(param);
				}
			}

			return string.Format("INSERT INTO {0}({1})VALUES({2})", tableName, StringHelper.TrimEnd(_sbInsertFields.ToString(), ","), _sbInsertParameters.ToString().TrimEnd(','));

		}

		#endregion

		#region GetDeleteCommandText -----------------------------------------------

		/// <summary>
		/// Only the primary key parameter is carried into InnerParameters. The method throws when
		/// no key is defined.
		/// </summary>
		private string GetDeleteCommandText(string tableName, MyDbParameterCollectionn InnerParameters)
		{
			MyDbParameter keyparameter = dataparams.GetDbPrimaryKeyParameter();

			if (StringHelper.IsNull(keyparameter))
			{
				throw new Exception(string.Format("{0} delete error... Primary key parameter not defined. ", tableName));
			}

			InnerParameters.Add(keyparameter);
			return string.Format("DELETE FROM {0} WHERE {1}=@{1}", tableName, keyparameter.ParameterName);
		}
		#endregion

		#region GetMinValue ------------------------------------------------------------

		/// <summary>
		/// Returns null without a request when either name is empty. Otherwise it takes the first
		/// value in ascending order and sends the current dataparams unchanged.
		/// </summary>
		public object GetMinValue(string TableName, string ColumnName)
		{
			if (StringHelper.NullOrEmpty(TableName)) return null;
			if (StringHelper.NullOrEmpty(ColumnName)) return null;

			CommandText = string.Format("SELECT DISTINCT TOP 1 {0} FROM {1} ORDER BY {0}", ColumnName, TableName);
			return ExecuteScalar();
		}
		#endregion

		#region GetMaxValue ------------------------------------------------------------

		/// <summary>
		/// Same as GetMinValue, but it orders descending, so the first row holds the largest value.
		/// </summary>
		public object GetMaxValue(string TableName, string ColumnName)
		{
			if (StringHelper.NullOrEmpty(TableName)) return null;
			if (StringHelper.NullOrEmpty(ColumnName)) return null;

			CommandText = string.Format("SELECT DISTINCT TOP 1 {0} FROM {1} ORDER BY {0} DESC", ColumnName, TableName);
			return ExecuteScalar();
		}
		#endregion
	}
}
