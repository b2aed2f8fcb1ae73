/*
 * Null-safe helpers that treat null and DBNull.Value alike, read values out of loosely typed data
 * by key, and convert text with the invariant culture or a named one. GetParamValue is the common
 * entry point. The typed readers build on it, then on ToString and IsNumeric, so a missing key, a
 * null or a DBNull ends as an empty string, false or 0.
 */
using System;
using System.Collections;
using System.Globalization;

namespace MyControls
{
	/// <summary>
	/// Null-safe checks, conversions and readers of loosely typed request data (dictionaries from
	/// SerializeManager.DeSerialize, or plain objects).
	/// </summary>
	public class StringHelper
	{
		#region null and empty
		public static bool IsNull(object value)
		{
			// DBNull.Value counts as null, so a database null and a missing value take the same
			// path through every helper here.
			return value == null || value == DBNull.Value;
		}
		public static bool NotNull(object value)
		{
			return !IsNull(value);
		}
		public static bool NullOrEmpty(object value)
		{
			if (IsNull(value))
				return true;
			// Whitespace counts as empty, so "  " gives true.
			if (value is string)
				return string.IsNullOrWhiteSpace((string)value);
			// An empty dictionary or object[] from SerializeManager.DeSerialize counts as empty.
			// Any other non-null value, such as 0 or false, is not empty.
			if (value is ICollection)
				return ((ICollection)value).Count == 0;
			return false;
		}
		public static bool NotNullOrEmpty(object value)
		{
			return !NullOrEmpty(value);
		}
		public static bool IsObjectArray(object value)
		{
			return value is IList;
		}
		public static object[] ToObjectArray(object value)
		{
			// A value that is not a list gives an empty array, never null.
			if (!IsObjectArray(value))
				return new object[0];
			IList list = (IList)value;
			object[] result = new object[list.Count];
			list.CopyTo(result, 0);
			return result;
		}
		#endregion

		#region param readers
		public static object GetParamValue(object objdata, string key)
		{
			if (IsNull(objdata) || string.IsNullOrEmpty(key))
				return null;
			if (objdata is IDictionary)
			{
				IDictionary d = (IDictionary)objdata;
				// A missing key gives null instead of throwing.
				return d.Contains(key) ? d[key] : null;
			}
			// Anything that is not a dictionary is read by property name through MyClassManager.
			return MyClassManager.GetPropertyValue(objdata, key);
		}
		public static string GetStringParamValue(object objdata, string key)
		{
			return ToString(GetParamValue(objdata, key));
		}
		public static bool GetBooleanParamValue(object objdata, string key)
		{
			object value = GetParamValue(objdata, key);
			if (value is bool)
				return (bool)value;
			bool result;
			// Text is parsed ignoring case, so "TRUE" gives true, while "1", "yes" or a missing
			// key give false.
			return bool.TryParse(ToString(value), out result) && result;
		}
		public static int GetIntegerParamValue(object objdata, string key)
		{
			object value = GetParamValue(objdata, key);
			if (!IsNumeric(value))
				return 0;
			// A double is rounded to even by Convert.ToInt32, so 2.5 gives 2 and 3.5 gives 4.
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
		#endregion

		#region string
		public static string ToString(object value)
		{
			if (IsNull(value))
				return string.Empty;
			return value.ToString();
		}
		public static string Trim(string value)
		{
			return value == null ? string.Empty : value.Trim();
		}
		public static string TrimEnd(string text, string chars)
		{
			// chars is a set of characters, not a suffix: TrimEnd("a,b;,", ",;") gives "a,b".
			return text == null ? string.Empty : text.TrimEnd(chars.ToCharArray());
		}
		/// <summary>
		/// Ignores letter case.
		/// </summary>
		public static bool Equals(string value1, string value2)
		{
			return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
		}
		public static bool StartsWith(string value, string find)
		{
			return value != null && find != null && value.StartsWith(find, StringComparison.OrdinalIgnoreCase);
		}
		public static int IndexOf(string value, string find)
		{
			if (value == null || find == null)
				return -1;
			return value.IndexOf(find, StringComparison.OrdinalIgnoreCase);
		}
		public static string[] Split(string value, string separator)
		{
			if (value == null)
				return new string[0];
			// Entries are trimmed before empty ones are dropped, so Split(" a, ,b ", ",") gives
			// ["a", "b"].
			return value.Split(separator, StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
		}
		#endregion

		#region number and date
		public static bool IsNumeric(object value)
		{
			if (IsNull(value) || value is bool)
				return false;
			// Every other IConvertible passes without parsing, enum values included. Strings,
			// chars and dates fall through to the text check.
			if (value is IConvertible && !(value is string) && !(value is char) && !(value is DateTime))
				return true;
			double d;
			return double.TryParse(ToString(value), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d);
		}
		public static double ToDouble(string value, string lng)
		{
			double d;
			// A failed parse leaves d at 0. With lng "tr-TR", the text "1.234,5" gives 1234.5.
			double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, GetCulture(lng), out d);
			return d;
		}
		public static bool IsDate(object value)
		{
			if (IsNull(value))
				return false;
			if (value is DateTime)
				return true;
			DateTime d;
			return DateTime.TryParse(ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
		}
		public static DateTime GetDateTimeWithoutMilliSeconds(object value)
		{
			DateTime d = value is DateTime ? (DateTime)value : DateTime.Parse(ToString(value), CultureInfo.InvariantCulture);
			// The ticks are cut to whole seconds and Kind is kept, so 10:15:30.456 becomes
			// 10:15:30. Text that is not a date throws FormatException.
			return new DateTime(d.Ticks - d.Ticks % TimeSpan.TicksPerSecond, d.Kind);
		}
		/// <summary>
		/// The first moment of the day.
		/// </summary>
		public static DateTime DateMinValue(DateTime value)
		{
			return value.Date;
		}
		/// <summary>
		/// The last moment of the day.
		/// </summary>
		public static DateTime DateMaxValue(DateTime value)
		{
			// For example, 2024-05-06 10:00 gives 2024-05-06 23:59:59.9999999, the bound that
			// AddDateSqlStringBounds expects.
			return value.Date.AddDays(1).AddTicks(-1);
		}
		public static string GetMonthName(int month, string lng)
		{
			// Months 1 to 12 give names. 13 gives an empty string, and anything else throws
			// ArgumentOutOfRangeException.
			return GetCulture(lng).DateTimeFormat.GetMonthName(month);
		}
		private static CultureInfo GetCulture(string lng)
		{
			if (string.IsNullOrEmpty(lng))
				return CultureInfo.InvariantCulture;
			// An unknown culture name throws CultureNotFoundException.
			return CultureInfo.GetCultureInfo(lng);
		}
		#endregion
	}
}
