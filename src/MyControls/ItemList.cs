/*
 * Holds ItemData entries for selection lists, and each item's selected flag records whether it is
 * selected. A list can come from a source array, from arbitrary objects read by property name in
 * ConvertToItemList, or from chunking a list in CreateGroup. The selection methods read or rewrite
 * those flags and compare values as strings, so each GetSelected call sees what the last Set or
 * Reset call left.
 */
using System;
using System.Collections;
namespace MyControls
{
	public class ItemList : MyList<ItemData>
	{
		public ItemList(object source = null)
		{
			if (StringHelper.IsObjectArray(source))
			{
				ItemData item = null;
				foreach (object o in StringHelper.ToObjectArray(source))
				{
                    item = new ItemData(o);
					base.Add(item);
				}
			}
		}

        public void Add(string text,string value)
        {
            this.Add(new ItemData(text,value));
        }
        public void SetCssClass(string cssClass)
        {
            foreach (var item in this)
			{
                item.cssClass = cssClass;
            }
        }
        public ItemData GetSelectedItem()
		{
			foreach (ItemData itm in this)
			{
				if (itm.selected == true)
					return itm;
			}
			return null;
		}
		public string GetSelectedValue()
		{
			foreach (ItemData itm in this)
			{
				if (itm.selected == true)
					return itm.value;
			}
			return string.Empty;
		}
		public StringList GetSelectedValues()
		{
			StringList sl = new StringList();
			foreach (ItemData itm in this)
			{
				if (itm.selected == true)
					sl.Add(itm.value);
			}
			return sl;
		}
		public void ResetSelectedValues()
		{
			foreach (ItemData itm in this)
			{
				itm.selected = false;
			}
		}
		public void SetSelectedValues(string values, String arraySperator = ",")
		{
			// Clearing first means every value not named in the string ends up unselected.
			ResetSelectedValues();
			if (string.IsNullOrEmpty(values))
				return;
			string[] list = null;
            // Each character of arraySperator acts as a separator, and pieces are not trimmed, so
            // "1, 2" looks for " 2".
            list = values.Split(arraySperator.ToCharArray());
			foreach (string s in list)
			{
				foreach (ItemData itm in this)
				{
					if (itm.value == s)
					{
						itm.selected = true;
						// Only the first item with a given value is marked; later items with the
						// same value stay unselected.
						break;
					}
				}
			}
		}

        public void SetSelectedValue(object selectedValue)
        {
            foreach (ItemData itm in this)
            {
                // Every item is rewritten, so all items whose value matches are selected and the
                // rest are cleared.
                itm.selected = itm.value == StringHelper.ToString(selectedValue);
            }
        }
        public static ItemList ConvertToItemList(object l, string TextField, string ValueField, object selectedValue = null, bool InsertEmptyItem=false,string EmptyItemText="")
		{
			ItemList SelectListItems = new ItemList(null);
			IList list = (IList)l;
            if (InsertEmptyItem)
            {
				// The empty entry, with value "", is added before the null check, so it is
				// returned even for a null or empty source.
				SelectListItems.Add(new ItemData(EmptyItemText,""));
            }

			if (l == null || list.Count == 0)
				return SelectListItems;
			string v = "";
			string t = "";
			foreach (object arr in list)
			{
				t = StringHelper.ToString(MyClassManager.GetPropertyValue(arr, TextField));
				v = StringHelper.ToString(MyClassManager.GetPropertyValue(arr, ValueField));
                SelectListItems.Add(new ItemData(t,v));
			}

            foreach (ItemData itm in SelectListItems)
            {
                if ( itm.value== StringHelper.ToString(selectedValue))
					itm.selected = true;
			}

			return SelectListItems;
		}
		public ItemData GetItem(string ItemID)
		{
			if (this.Count == 0)
				return null;
			if (string.IsNullOrEmpty(ItemID))
				return null;
			foreach (var item in this)
			{
				if (StringHelper.Equals(item.ItemID, ItemID))
				{
					return item;
				}
			}
			return null;
		}


		public ItemData FindByText(string text)
		{
			if (this.Count == 0)
				return null;

			if (string.IsNullOrEmpty(text))
				return null;
			
			foreach (var item in this)
			{
				if (item.text.Equals(text, StringComparison.InvariantCultureIgnoreCase))
				{
					return item;
				}
			}
			return null;
		}

		public ItemData FindByValue(string value)
		{
			if (this.Count == 0)
				return null;

			if (string.IsNullOrEmpty(value))
				return null;
			
			foreach (var item in this)
			{
				if (item.value.Equals(value, StringComparison.InvariantCultureIgnoreCase))
				{
					return item;
				}
			}
			return null;
		}


		public static ItemList CreateGroup(IList l,int groupcount)
		{
			return ItemList.CreateGroup(l,groupcount,false);
		}
		/// <summary>
		/// Cuts l into groups of groupcount, in order. Each group's text, value, Index and sira
		/// hold its group number. Each child keeps the source element in ekstra, its position in l
		/// in Index, and its slot in sira. With 5 elements and groupcount 2 the groups are [0,1],
		/// [2,3] and [4]. A groupcount of zero or less is never reached, so every element lands in
		/// one group.
		/// </summary>
		public static ItemList CreateGroup(IList l,int groupcount,bool autocomplete)
		{
			ItemList GroupList = new ItemList(null);
			if (l == null || l.Count == 0)
				return GroupList;

			int addCount = 0;

			ItemData item = new ItemData();

			int index = 0;
			int totalCount = 0;

			totalCount = l.Count;

			for (int i = 0; i <= l.Count - 1; i++)
			{
				item.ChildList.Add(new ItemData() { text = addCount.ToString(), value = addCount.ToString(), sira = addCount, ekstra = l[i], Index = i });
				addCount++;
				if (addCount == groupcount || i == totalCount - 1)
				{
					item.Index = index;
					item.sira = index;
					item.text = index.ToString();
					item.value = index.ToString();
					GroupList.Add(item);
					item = new ItemData();
					addCount = 0;
					index++;
				}
			}

			if (autocomplete)
			{
				foreach (ItemData group in GroupList)
				{
					if (group.ChildList.Count < groupcount)
					{
						// With autocomplete, short groups are padded up to groupcount with
						// elements taken from the start of l. In the example above the last group
						// gets l[0] with sira 1, computed as 2 - (1 - 0). Padding children carry
						// no Index.
						index = groupcount - group.ChildList.Count;
						for (int i = 0; i <= index - 1; i++)
						{
                            // Stops padding when l has fewer elements than the gap; one element
                            // with groupcount 3 leaves the group at two children.
                            if (i < l.Count)
							{
								addCount = groupcount - (index - i);
                                group.ChildList.Add(new ItemData() { text = addCount.ToString(), value = addCount.ToString(), sira = addCount, ekstra = l[i] });
							}
						}
					}
				}
				return GroupList;
			}
			else
			{
				return GroupList;
			}

		}
	}
}
