/*
 * Exercises MyHelperData's dropdown builders, MySecurity's digests, text encoding, object
 * serialization and card check, and the dictionary binding behind Row, CustomData and
 * DbServiceData. Most tests build a list or object, then read it back through ItemList selection,
 * string joins or a round trip. The last test sends a request through Serialize, EncodeData and
 * DeSerialize before rebuilding the parameters from the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MyControls;
using Xunit;

namespace MyControls.Tests
{
	public class HelperTests
	{
		[Fact]
		public void HourAndMinuteListsSelectPaddedValue()
		{
			var h = new MyHelperData();
			// The string "07" with true gives 25 items, one more than the 24 hours, and the padded
			// value is the one selected.
			var hours = h.HourList("07", true);
			Assert.Equal(25, hours.Count);
			Assert.Equal("07", hours.GetSelectedValue());
			// The integer 7 selects nothing here, while the padded string "07" above does.
			Assert.Null(h.HourList(7).GetSelectedItem());
			// MinuteList offers only quarter-hour steps, while FullMinuteList has one entry per
			// minute, so index 59 holds "59".
			Assert.Equal(new[] { "00", "15", "30", "45" }, h.MinuteList("15").ConvertAll(i => i.value).ToArray());
			Assert.Equal("59", h.FullMinuteList(null)[59].value);
		}

		[Fact]
		public void MonthListFollowsUserLanguage()
		{
			// Month names follow userLanguage at call time: "tr" gives Turkish names, and
			// switching to "en" changes the next list. MonthList(3) selects index 2.
			var h = new MyHelperData() { userLanguage = "tr" };
			var months = h.MonthList(3);
			Assert.Equal(12, months.Count);
			Assert.Equal("Ocak", months[0].text);
			Assert.Equal("Mart", months.GetSelectedItem().text);
			h.userLanguage = "en";
			Assert.Equal("December", h.MonthList(null)[11].text);
		}

		[Fact]
		public void LanguageListAndUseResource()
		{
			var h = new MyHelperData();
			// useResource is false with one site language and true once three have been added.
			h.SiteLanguageList.Add("tr");
			Assert.False(h.useResource);
			h.SiteLanguageList.Add("en");
			h.SiteLanguageList.Add("fr");
			Assert.True(h.useResource);
			var langs = h.LanguageList("en");
			// A code with no display name, "fr" here, yields empty text but still gets an item.
			Assert.Equal(new[] { "Turkce", "English", "" }, langs.ConvertAll(i => i.text).ToArray());
			Assert.Equal("English", langs.GetSelectedItem().text);
		}

		[Fact]
		public void ExpiryYearsAndMonths()
		{
			var h = new MyHelperData();
			// Eleven years counting up from the current year. The month list with true has 13
			// items, one more than the 12 months, and 3 is selected as "03".
			var years = h.ExpireYearList(null, false);
			Assert.Equal(11, years.Count);
			Assert.Equal(DateTime.Now.Year.ToString(), years[0].value);
			var months = h.ExpireMonthList(3, true);
			Assert.Equal(13, months.Count);
			Assert.Equal("03", months.GetSelectedValue());
		}

		[Fact]
		public void TaxRateListFromSetting()
		{
			// Spaces around each comma-separated rate are trimmed. Each item's text gets " %"
			// appended, while its value stays the bare number.
			var h = new MyHelperData() { taxrate = "1, 8,18" };
			var rates = h.TaxRateList("8");
			Assert.Equal(new[] { "1 %", "8 %", "18 %" }, rates.ConvertAll(i => i.text).ToArray());
			Assert.Equal("8", rates.GetSelectedValue());
		}

		[Fact]
		public void GetLogoUrlKeepsFullAddress()
		{
			// A relative logoUrl is joined to siteUrl, and an absolute one comes back unchanged.
			var h = new MyHelperData() { siteUrl = "https://site.test/", logoUrl = "img/logo.png" };
			Assert.Equal("https://site.test/img/logo.png", h.GetLogoUrl());
			h.logoUrl = "https://www.cdn.test/logo.png";
			Assert.Equal(h.logoUrl, h.GetLogoUrl());
		}

		[Fact]
		public void HashesAreKnownValues()
		{
			const string msg = "The quick brown fox jumps over the lazy dog";
			// Known-answer checks against fixed hex strings, so any change to key handling, text
			// encoding or letter case of the output breaks them. The second case uses non-ASCII
			// input.
			Assert.Equal("f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8", MySecurity.HMACSHA256(msg, "key"));
			Assert.Equal("b25306ff69aaad3137810ecd5630d75bdf25fb082a2f78c59c79374a74a523d7", MySecurity.HMACSHA256("Uçak", "anahtar"));
			Assert.Equal("80070713463e7749b90c2dc24911e275", MySecurity.EncryptMd5(msg, "key"));
		}

		[Fact]
		public void EncodeDataRoundTrip()
		{
			// Outer spaces are dropped before encoding, since decoding returns the trimmed text.
			// Whitespace-only input encodes to empty, and text that is not encoded data comes back
			// from DecodeData unchanged.
			var encoded = MySecurity.EncodeData(" Uçak bileti {\"a\":1} ");
			Assert.NotEqual("Uçak bileti {\"a\":1}", encoded);
			Assert.Equal("Uçak bileti {\"a\":1}", MySecurity.DecodeData(encoded));
			Assert.Equal(string.Empty, MySecurity.EncodeData("  "));
			Assert.Equal("not base64!", MySecurity.DecodeData("not base64!"));
		}

		[Fact]
		public void SerializeObjectRoundTrip()
		{
			// A StringList survives the round trip. Null serializes to an empty string, and a
			// string that yields no object deserializes to null rather than throwing.
			var list = new StringList() { "a", "b" };
			var copy = (StringList)MySecurity.DeserializeObject(MySecurity.SerializeObject(list));
			Assert.Equal(new[] { "a", "b" }, copy.ToArray());
			Assert.Equal(string.Empty, MySecurity.SerializeObject(null));
			Assert.Null(MySecurity.DeserializeObject("AAAA"));
		}

		[Fact]
		public void ValidateCreditCardNumberUsesLuhn()
		{
			// Luhn sum for 4111111111111111: doubling every second digit from the right gives
			// seven 2s and one 8, which with eight undoubled 1s totals 30, a multiple of 10. A
			// final 2 makes it 31, and the hyphenated and empty inputs are rejected.
			Assert.True(MySecurity.ValidateCreditCardNumber("4111111111111111"));
			Assert.False(MySecurity.ValidateCreditCardNumber("4111111111111112"));
			Assert.False(MySecurity.ValidateCreditCardNumber("4111-1111"));
			Assert.False(MySecurity.ValidateCreditCardNumber(""));
		}

		[Fact]
		public void DatabindSetsPropertiesFromDictionary()
		{
			var row = new Row();
			// databind strips the "p_" prefix to find each property. The test expects "12,5" to be
			// read as 12.5 and an empty string to give 0.
			var d = new Dictionary<string, object>() { { "p_Fiyat", "12,5" }, { "p_sira", "" }, { "p_Ad", "Kalem" }, { "p_Baslik", "Defter" } };
			row.databind(d, "p_");
			Assert.Equal(12.5, row.Fiyat);
			Assert.Equal(0, row.sira);
			Assert.Equal("Kalem", row.Ad);
			// SetPropertyValue reads the prefixed key "Baslik" and writes it into Ad, so the
			// source key and the target property can differ.
			SerializeManager.SetPropertyValue(d, "p_", "Baslik", row, "Ad", null);
			Assert.Equal("Defter", row.Ad);
			// An empty dictionary resets Ad to "" instead of leaving "Defter".
			row.databind(new Dictionary<string, object>(), "");
			Assert.Equal("", row.Ad);
		}

		[Fact]
		public void CustomDataColumns()
		{
			// GetValue() without a name and ToString both give the first column's value. Column
			// names match ignoring case, GetValue<int> converts "30", and an unknown or empty name
			// gives null.
			var row = new CustomData() { key = "row1" };
			row.Add("Ad", "Ali");
			row.Add("Yas", "30");
			Assert.Equal("Ali", row.GetValue());
			Assert.Equal("Ali", row.ToString());
			Assert.Equal("30", row.GetColumn("yas").value);
			Assert.Equal(30, row.GetValue<int>("YAS"));
			Assert.Null(row.GetValue("Boy"));
			Assert.Null(row.GetColumn(""));
		}

		[Fact]
		public void CustomDataListAddIFKKeepsFirst()
		{
			// AddIFK keeps the first value per key and matches keys case-sensitively, so "A" is
			// added. The empty value and the empty key are both skipped, leaving values 1 and 3.
			var list = new CustomDataList();
			list.AddIFK("a", 1);
			list.AddIFK("a", 2);
			list.AddIFK("A", 3);
			list.AddIFK("b", "");
			list.AddIFK("", 4);
			Assert.Equal("1,3", list.ToString("value"));
		}

		[Fact]
		public void RequestReadBackFromSerializedJson()
		{
			var sd = new DbServiceData() { actionname = "GetList", commandtext = "SELECT * FROM t WHERE Id=@Id", IsLocal = true, dataparams = new MyDbParameterCollectionn() };
			sd.dataparams.Add("Id", DbType.Int32, 5, true);
			var request = new JsonResponseData() { userName = "u", password = "p", serialize = true, data = sd };
			var text = SerializeManager.Serialize(request);
			// DeSerialize with true accepts the encoded text here. The JsonResponseData
			// constructor then reads the dictionary it returns, and data is bound back into a
			// DbServiceData.
			var response = new JsonResponseData(SerializeManager.DeSerialize(MySecurity.EncodeData(text), true));
			Assert.Equal("u", response.userName);
			Assert.True(response.serialize);
			var back = new DbServiceData();
			back.databind(response.data);
			Assert.Equal("GetList", back.actionname);
			Assert.Equal(sd.commandtext, back.commandtext);
			Assert.True(back.IsLocal);
			var p = Assert.Single(back.dataparams);
			Assert.Equal("Id", p.ParameterName);
			Assert.Equal(5, p.Value);
			// DbType is compared as an int, so the rebuilt parameter holds the enum's numeric
			// value.
			Assert.Equal((int)DbType.Int32, p.DbType);
		}
	}
}
