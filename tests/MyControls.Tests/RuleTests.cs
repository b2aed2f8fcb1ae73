/*
 * Covers StringHelper's null, number, date and string rules, SerializeManager's JSON output and
 * typed parsing, and how MyDbParameterCollectionn and JsonResponseData rebuild themselves from
 * parsed data.
 */
using System;
using System.Collections.Generic;
using MyControls;
using Xunit;

namespace MyControls.Tests
{
	public class Hidden
	{
		public string Shown = "s";
		/// <summary>
		/// This attribute keeps Secret out of the output checked below, while the public field
		/// Shown is still written.
		/// </summary>
		[ScriptIgnore]
		public string Secret { get; set; } = "x";
	}

	public class RuleTests
	{
		[Fact]
		public void NullAndEmptyChecks()
		{
			// DBNull counts as null. Blank strings and empty collections count as empty, but 0
			// does not. A string is not treated as an object array, though a list is.
			Assert.True(StringHelper.IsNull(DBNull.Value));
			Assert.True(StringHelper.NullOrEmpty("  "));
			Assert.True(StringHelper.NullOrEmpty(new List<int>()));
			Assert.False(StringHelper.NullOrEmpty(0));
			Assert.False(StringHelper.IsObjectArray("abc"));
			Assert.True(StringHelper.IsObjectArray(new List<int>() { 1 }));
			Assert.Equal(new object[] { 1, 2 }, StringHelper.ToObjectArray(new List<int>() { 1, 2 }));
			Assert.Empty(StringHelper.ToObjectArray(null));
		}

		[Fact]
		public void ParamReadersGiveDefaultsWhereNone()
		{
			// Values stored as strings are converted on read. A missing key gives 0, a non-boolean
			// string gives false, and a null value gives "".
			var d = new Dictionary<string, object>() { { "n", "12" }, { "b", "True" }, { "x", null } };
			Assert.Equal(12, StringHelper.GetIntegerParamValue(d, "n"));
			Assert.True(StringHelper.GetBooleanParamValue(d, "b"));
			Assert.Equal(0, StringHelper.GetIntegerParamValue(d, "missing"));
			Assert.False(StringHelper.GetBooleanParamValue(d, "n"));
			Assert.Equal("", StringHelper.GetStringParamValue(d, "x"));
			// A null source gives null, and a plain object's property is found by name ignoring
			// case.
			Assert.Null(StringHelper.GetParamValue(null, "n"));
			Assert.Equal("Ali", StringHelper.GetParamValue(new Person() { Name = "Ali" }, "name"));
		}

		[Fact]
		public void StringRules()
		{
			// Comparisons ignore case, and null input yields false or -1 instead of throwing.
			// TrimEnd strips every trailing separator, and Split drops blank pieces.
			Assert.True(StringHelper.Equals("ABC", "abc"));
			Assert.True(StringHelper.StartsWith("WhatsApp://send", "whatsapp"));
			Assert.False(StringHelper.StartsWith(null, "a"));
			Assert.Equal(-1, StringHelper.IndexOf(null, "www"));
			Assert.Equal("a,b", StringHelper.TrimEnd("a,b,,", ","));
			Assert.Equal(new[] { "a", "b" }, StringHelper.Split("a; ;b", ";"));
		}

		[Fact]
		public void NumberAndDateRules()
		{
			Assert.True(StringHelper.IsNumeric("-3.5"));
			Assert.True(StringHelper.IsNumeric(4m));
			Assert.False(StringHelper.IsNumeric("x"));
			Assert.False(StringHelper.IsNumeric(DateTime.Now));
			Assert.Equal(12.5, StringHelper.ToDouble("12,5", "tr"));
			Assert.Equal(12.5, StringHelper.ToDouble("12.5", "en"));
			Assert.True(StringHelper.IsDate("2024-02-29"));
			Assert.False(StringHelper.IsDate("2024-02-30"));
			var d = new DateTime(2024, 5, 6, 10, 15, 30, 456);
			Assert.Equal(new DateTime(2024, 5, 6, 10, 15, 30), StringHelper.GetDateTimeWithoutMilliSeconds(d));
			// DateMinValue is midnight that day, and DateMaxValue is one tick before the next
			// midnight.
			Assert.Equal(new DateTime(2024, 5, 6), StringHelper.DateMinValue(d));
			Assert.Equal(new DateTime(2024, 5, 7).AddTicks(-1), StringHelper.DateMaxValue(d));
		}

		[Fact]
		public void SerializeLeavesOutScriptIgnoreAndDeSerializeTypesNumbers()
		{
			Assert.Equal("{\"Shown\":\"s\"}", SerializeManager.Serialize(new Hidden()));
			// Whole numbers that fit int come back as int, while 5000000000 exceeds int.MaxValue
			// (2147483647) and becomes long. Fractions come back as decimal and arrays as
			// object[], and empty text gives null.
			var obj = (Dictionary<string, object>)SerializeManager.DeSerialize("{\"i\":1,\"l\":5000000000,\"m\":1.5,\"a\":[true,null]}", false);
			Assert.IsType<int>(obj["i"]);
			Assert.IsType<long>(obj["l"]);
			Assert.Equal(1.5m, obj["m"]);
			Assert.Equal(new object[] { true, null }, obj["a"]);
			Assert.True(SerializeManager.ParamKeyExist(obj, "a"));
			Assert.False(SerializeManager.ParamKeyExist(obj, "objData"));
			Assert.Null(SerializeManager.DeSerialize("", false));
		}

		[Fact]
		public void ParameterSourceVersionSurvivesRebuild()
		{
			var ps = new MyDbParameterCollectionn();
			// SourceVersion is carried as an int through Serialize and the constructor. A
			// non-collection argument gives an empty collection.
			ps.Add(new MyDbParameter("Id", 5) { SourceVersion = (int)System.Data.DataRowVersion.Original });
			var back = new MyDbParameterCollectionn(SerializeManager.DeSerialize(SerializeManager.Serialize(ps), false));
			Assert.Equal((int)System.Data.DataRowVersion.Original, back[0].SourceVersion);
			Assert.Empty(new MyDbParameterCollectionn("x"));
		}

		[Fact]
		public void JsonResponseDataPrefersObjData()
		{
			// objData wins over data when both are present, and a null dictionary leaves data
			// null.
			var r = new JsonResponseData(new Dictionary<string, object>() { { "objData", "o" }, { "data", "d" } });
			Assert.Equal("o", r.data);
			Assert.Null(new JsonResponseData(null).data);
		}
	}
}
