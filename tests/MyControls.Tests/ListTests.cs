/*
 * Exercises MyList lookups by property name given as a string, along with paging, sorting from an
 * ORDER BY style text, cloning and joining. It also covers the StringList, DoubleList and ItemList
 * helpers. People() builds a fresh list for each call, so in-place changes such as FilterPagedView
 * and Sort in one test never reach another.
 */
using System.Collections.Generic;
using System.Data;
using MyControls;
using Xunit;

namespace MyControls.Tests
{
	/// <summary>
	/// Supplies a string and an int property so matching of property values as text can be checked.
	/// </summary>
	public class Person
	{
		public string Name { get; set; }
		public int Id { get; set; }
	}

	public class ListTests
	{
		/// <summary>
		/// Items come in Id order 1, 2, 3, which the expected orders below depend on.
		/// </summary>
		private static MyList<Person> People()
		{
			return new MyList<Person>() { new Person() { Name = "Ali", Id = 1 }, new Person() { Name = "Veli", Id = 2 }, new Person() { Name = "Ayşe", Id = 3 } };
		}

		[Fact]
		public void FindReturnsEqualItemsInANewList()
		{
			var list = People();
			// Find returns a separate list of matches and leaves the source at three items.
			var found = list.Find("Name", "Veli");
			Assert.Equal(2, Assert.Single(found).Id);
			Assert.Equal(3, list.Count);
			Assert.Equal(3, list.FindValue("Name", "Ayşe", StringSearchOption.Equal, false).Id);
			// The string "3" does not match the int Id 3 in this lookup.
			Assert.Null(list.FindValue("Id", "3", StringSearchOption.Equal, false));
		}

		[Fact]
		public void FindByContainsStartsWithAndEndsWith()
		{
			var list = People();
			// Contains, StartsWith and EndsWith all ignore case here: "EL" finds Veli, "a" finds
			// Ali and Ayşe, and "I" finds Ali and Veli. "A" finds nothing because no name ends in
			// a.
			Assert.Empty(list.Find("Name", "zzz", StringSearchOption.Contains));
			Assert.Equal("Veli", Assert.Single(list.Find("Name", "EL", StringSearchOption.Contains)).Name);
			Assert.Equal(new[] { 1, 3 }, list.Find("Name", "a", StringSearchOption.StartsWith).ConvertAll(p => p.Id).ToArray());
			Assert.Empty(list.Find("Name", "A", StringSearchOption.EndsWith));
			Assert.Equal(new[] { 1, 2 }, list.Find("Name", "I", StringSearchOption.EndsWith).ConvertAll(p => p.Id).ToArray());
		}

		[Fact]
		public void ContainsIsTrueOnceAnyItemMatches()
		{
			var list = People();
			// The search text is a comma-separated set of candidates, and one match is enough. The
			// default comparison is case-sensitive, since "ali" fails, and an empty property name
			// gives false.
			Assert.True(list.Contains("Name", "Ali"));
			Assert.True(list.Contains("Name", "x,Veli"));
			Assert.False(list.Contains("Name", "ali"));
			Assert.True(list.Contains("Name", "zz,li", StringSearchOption.EndsWith));
			Assert.False(list.Contains("", "Ali"));
		}

		[Fact]
		public void FilterPagedViewKeepsOnePage()
		{
			var list = new MyList<int>();
			for (int i = 0; i < 25; i++)
				list.Add(i);
			// The first argument is the page size and the second is the zero-based page: size 10,
			// page 2 starts at item 20 and keeps 20 to 24. On the five items that remain, size 2,
			// page 5 would start at 10, so the list empties.
			list.FilterPagedView(10, 2);
			Assert.Equal(new[] { 20, 21, 22, 23, 24 }, list.ToArray());
			list.FilterPagedView(2, 5);
			Assert.Empty(list);
		}

		[Fact]
		public void GetTopClampsToCount()
		{
			// GetTop takes items in list order and stops at the count when asked for more.
			Assert.Equal(new[] { "Ali", "Veli" }, People().GetTop(2).ConvertAll(p => p.Name).ToArray());
			Assert.Equal(3, People().GetTop(10).Count);
			Assert.Empty(new MyList<Person>().GetTop(1));
		}

		[Fact]
		public void ToStringAndToResourceStringJoinValues()
		{
			var list = People();
			// With true, the values are joined by ", ". ToResourceString skips the added person's
			// empty name, and an empty list joins to an empty string.
			Assert.Equal("1, 2, 3", list.ToString("Id", true));
			list.Add(new Person() { Name = "" });
			Assert.Equal("Ali;Veli;Ayşe", list.ToResourceString("Name", false, ";"));
			Assert.Equal(string.Empty, new MyList<Person>().ToString("Id"));
		}

		[Fact]
		public void GetIDListIsDistinctAndSkipsEmpty()
		{
			var list = People();
			// Order of first appearance is kept, while the repeated "Ali" and the null name are
			// dropped.
			list.Add(new Person() { Name = "Ali" });
			list.Add(new Person() { Name = null });
			Assert.Equal(new[] { "Ali", "Veli", "Ayşe" }, list.getIDList("Name").ToArray());
		}

		[Fact]
		public void FirstAndLastCursorMoveOncePerItem()
		{
			var list = People();
			// IsLastItem is true only for the final item.
			var last = new List<bool>();
			foreach (var p in list)
				last.Add(list.IsLastItem(p));
			Assert.Equal(new[] { false, false, true }, last.ToArray());
			var first = new List<bool>();
			// On the second pass, IsFirstItem is true again for the first item, so whatever it
			// tracks starts over after the last item.
			for (int pass = 0; pass < 2; pass++)
				foreach (var p in list)
					first.Add(list.IsFirstItem(p));
			Assert.Equal(new[] { true, false, false, true, false, false }, first.ToArray());
			// Index 7 on three items gives null instead of throwing.
			Assert.Null(list[7]);
		}

		[Fact]
		public void CloneToMakesDeepCopies()
		{
			// CloneTo fills a caller-sized array with new objects that carry the name, value and
			// primary flag. The Row case shows it also works for other types.
			var list = new MyDbParameterCollectionn();
			list.Add("Id", DbType.Int32, 5, true);
			var copy = new MyDbParameter[1];
			list.CloneTo(ref copy);
			Assert.NotSame(list[0], copy[0]);
			Assert.Equal("Id", copy[0].ParameterName);
			Assert.Equal(5, copy[0].Value);
			Assert.True(copy[0].IsPrimary);
			var rows = new MyList<Row>() { new Row() { Id = 7, Ad = "Kalem" } };
			var rowcopy = new Row[1];
			rows.CloneTo(ref rowcopy);
			Assert.Equal("Kalem", rowcopy[0].Ad);
		}

		[Fact]
		public void GetItemListReadsTextAndValueFields()
		{
			// Text comes from Name and value from Id, with the int written as "2".
			var items = People().GetItemList("Name", "Id");
			Assert.Equal(3, items.Count);
			Assert.Equal("Veli", items[1].text);
			Assert.Equal("2", items[1].value);
		}

		[Fact]
		public void SortFollowsOrderByText()
		{
			var list = People();
			// "ORDER BY" and the "t." alias are dropped. Names sort descending (Veli, Ayşe, Ali,
			// Ali), and Id ascending breaks the tie between the two Ali rows, giving 2, 3, 0, 1.
			list.Add(new Person() { Name = "Ali", Id = 0 });
			list.Sort("ORDER BY t.Name DESC, Id");
			Assert.Equal(new[] { 2, 3, 0, 1 }, list.ConvertAll(p => p.Id).ToArray());
			list.Sort("Name desc");
			Assert.Equal("Veli", list[0].Name);
			// A null name sorts first ascending and last descending, and a lowercase "desc" is
			// accepted.
			var withNull = new MyList<Person>() { new Person() { Name = "Veli" }, new Person(), new Person() { Name = "Ali" } };
			withNull.Sort("Name");
			Assert.Equal(new[] { null, "Ali", "Veli" }, withNull.ConvertAll(p => p.Name).ToArray());
			withNull.Sort("Name DESC");
			Assert.Equal(new[] { "Veli", "Ali", null }, withNull.ConvertAll(p => p.Name).ToArray());
			// Sort text that is only spaces makes the comparer constructor throw.
			Assert.Throws<System.Exception>(() => new MyComparer<Person>("  "));
		}

		[Fact]
		public void StringListAndDoubleListReadDelimitedText()
		{
			// Entries are trimmed and blanks dropped, but duplicates stay. The double list skips
			// "x" and the repeated 2, and with ";" and "tr" it reads "1,5" as 1.5.
			Assert.Equal(new[] { "a", "b", "a" }, StringList.ConvertToStringList(" a, ,b,a").ToArray());
			Assert.Equal(new[] { 1d, 2d }, DoubleList.ConvertToDoubleList("1, 2,x,2").ToArray());
			Assert.Equal(new[] { 1.5, 2d }, DoubleList.ConvertToDoubleList("1,5;2", ";", "tr").ToArray());
			var sl = new StringList() { "a" };
			// The check for an existing entry ignores case, so "A" is skipped. ToStringAndClear
			// joins with "," and empties the list.
			Assert.True(sl.AddNotContainsSplit("A, b,,c", ","));
			Assert.Equal("a,b,c", sl.ToStringAndClear());
			Assert.Empty(sl);
		}

		[Fact]
		public void ItemListSelection()
		{
			var items = new ItemList();
			items.Add("Bir", "1");
			items.Add("Iki", "2");
			items.Add("Uc", "3");
			// Several values can be selected at once. SetSelectedValue(2) replaces the earlier
			// selection rather than adding to it, and null clears all selection.
			items.SetSelectedValues("1,3");
			Assert.Equal(new[] { "1", "3" }, items.GetSelectedValues().ToArray());
			items.SetSelectedValue(2);
			Assert.Equal("2", items.GetSelectedValue());
			Assert.Equal("Iki", items.GetSelectedItem().text);
			items.SetSelectedValues(null);
			Assert.Null(items.GetSelectedItem());
		}

		[Fact]
		public void ConvertToItemListAddsEmptyItemAndSelects()
		{
			// The true flag adds a first item with the given text, making four. Value 3 selects
			// Ayşe, and a null source leaves only that first item.
			var items = ItemList.ConvertToItemList(People(), "Name", "Id", 3, true, "Seçiniz");
			Assert.Equal(4, items.Count);
			Assert.Equal("Seçiniz", items[0].text);
			Assert.Equal("Ayşe", items.GetSelectedItem().text);
			Assert.Single(ItemList.ConvertToItemList(null, "Name", "Id", null, true));
		}

		[Fact]
		public void CreateGroupSplitsAndPads()
		{
			// Five strings in groups of two make three groups. The last holds only "e", whose
			// Index is its source position 4.
			var source = new List<string>() { "a", "b", "c", "d", "e" };
			var groups = ItemList.CreateGroup(source, 2);
			Assert.Equal(3, groups.Count);
			Assert.Equal("e", Assert.Single(groups[2].ChildList).ekstra);
			Assert.Equal(4, groups[2].ChildList[0].Index);
			// With padding on, the short last group is filled by wrapping round to the first
			// source item.
			groups = ItemList.CreateGroup(source, 2, true);
			Assert.Equal(2, groups[2].ChildList.Count);
			Assert.Equal("a", groups[2].ChildList[1].ekstra);
			Assert.Equal("1", groups[2].ChildList[1].text);
			Assert.Empty(ItemList.CreateGroup(new List<string>(), 2));
		}

		[Fact]
		public void FindByTextAndValueIgnoreCase()
		{
			// Text and value lookups ignore case. Empty text and an unknown value both give null.
			var items = new ItemList();
			items.Add("Ankara", "TR06");
			items.Add("Izmir", "TR35");
			Assert.Equal("TR35", items.FindByText("IZMIR").value);
			Assert.Equal("Ankara", items.FindByValue("tr06").text);
			Assert.Null(items.FindByText(""));
			Assert.Null(items.FindByValue("TR34"));
		}

		[Fact]
		public void ItemListReadsObjectArrayOfDictionaries()
		{
			// Each dictionary supplies text and value, and the number 2 becomes "2". A source that
			// is not a list yields an empty ItemList instead of throwing.
			var source = SerializeManager.DeSerialize("[{\"text\":\"A\",\"value\":\"1\"},{\"text\":\"B\",\"value\":2}]", false);
			var items = new ItemList(source);
			Assert.Equal("B", items[1].text);
			Assert.Equal("2", items[1].value);
			Assert.Empty(new ItemList("not a list"));
		}
	}
}
