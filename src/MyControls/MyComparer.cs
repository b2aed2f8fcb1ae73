/*
 * Orders objects of type T by one or more properties named in an ORDER BY style string. The
 * constructor parses that string once into name and direction pairs. Each comparison reads those
 * properties through MyClassManager.GetPropertyValue and takes the keys in order, recursing to the
 * next key only on a tie.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace MyControls
{
	public class MyComparer<T> : System.Collections.Generic.IComparer<T>
	{
		private List<InnerPropertyData> PropertyNameList;
		private int PropertyNameListCount;
		public MyComparer(string OrderBy)
		{
			var arr = new List<String>();
			InnerPropertyData item = null;
			System.ComponentModel.ListSortDirection sortDirection = System.ComponentModel.ListSortDirection.Ascending;
			string propName = null;

			 // A null OrderBy throws NullReferenceException here; an empty or blank one throws the
			 // Exception below.
			 OrderBy = OrderBy.Trim();
            if (string.IsNullOrEmpty(OrderBy))
            {
                throw new Exception("Order by must be valid property name(s)");
            }

			// The phrase is removed wherever it appears, in any letter case, so "order by Name"
			// and "Name" parse alike.
			OrderBy = System.Text.RegularExpressions.Regex.Replace(OrderBy, "ORDER BY", "", RegexOptions.IgnoreCase);

            OrderBy = OrderBy.Trim();

			PropertyNameList = new List<InnerPropertyData>();
			foreach (string columnItem in OrderBy.Split(','))
			{
				arr.Clear();
				// Tokens are split on spaces. DESC, in any letter case, is recognised only when
				// there are exactly two tokens.
				arr.AddRange(Regex.Split(columnItem.Trim(), " +"));
				propName = arr[0];
				if ((propName.IndexOf(".") != -1))
				{
					// Qualifiers are dropped up to the last dot, so "t.Name DESC, Age" gives Name
					// descending, then Age ascending.
					propName = propName.Substring(propName.LastIndexOf(".") + 1);
				}
				sortDirection = ListSortDirection.Ascending;

				if ((arr.Count == 2 && string.Equals(arr[1], "DESC", StringComparison.OrdinalIgnoreCase)))
				{
					sortDirection = ListSortDirection.Descending;
				}

				item = new InnerPropertyData(propName, sortDirection);
				PropertyNameList.Add(item);
			}
			// Cached so InnerCompare can tell whether a further key exists.
			PropertyNameListCount = PropertyNameList.Count;
		}

        public int Compare(T x, T  y)
        {
            return InnerCompare(0, x, y);
        }
		/// <summary>
		/// Routes to the public Compare, so both entry points start at key 0.
		/// </summary>
		int System.Collections.Generic.IComparer<T>.Compare(T x, T y)
		{
            return Compare(x, y);
		}
		/// <summary>
		/// Compares on key ListIndex and moves on to the next key only on a tie. A value that is
		/// not IComparable makes the cast throw. A null value sorts before any other value (after
		/// it when descending). Values of different types may throw from CompareTo.
		/// </summary>
		private int InnerCompare(int ListIndex,T x, T y)
		{
			 object valueOfX = null;
			 object valueOfY = null;
			 System.IComparable valueOfXComparable = null;
			 System.IComparable valueOfYComparable = null;
			 int returnValue = 0;

			 string PropertyName = PropertyNameList[ListIndex].Name;
			 System.ComponentModel.ListSortDirection listSortDirection = PropertyNameList[ListIndex].listSortDirection;

            valueOfX =MyClassManager.GetPropertyValue(x, PropertyName);
            valueOfY =MyClassManager.GetPropertyValue(y, PropertyName);
			 valueOfXComparable =((System.IComparable)valueOfX);
			 valueOfYComparable =((System.IComparable)valueOfY);

			 if (StringHelper.NotNull(valueOfXComparable) && StringHelper.NotNull(valueOfYComparable))
			 {
				 if (listSortDirection == ListSortDirection.Descending)
				 {
					returnValue = valueOfYComparable.CompareTo(valueOfXComparable);
				 }
				 else
				 {
					 returnValue = valueOfXComparable.CompareTo(valueOfYComparable);
				 }
			 }
			 else if (StringHelper.NotNull(valueOfXComparable) || StringHelper.NotNull(valueOfYComparable))
			 {
				 // Exactly one value is null here. Ascending, with x set and y null, gives 1,
				 // which puts the null first; descending flips the sign.
				 returnValue = StringHelper.NotNull(valueOfXComparable) == (listSortDirection == ListSortDirection.Descending) ? -1 : 1;
			 }
			 // On a tie, including two nulls, the next key decides; the last key's result stands.
			 if (returnValue == 0 && ListIndex < PropertyNameListCount - 1)
			 {
				return InnerCompare(ListIndex + 1, x, y);
			 }
			 else
			 {
				return returnValue;
			 }
		}

		/// <summary>
		/// Pairs one property name with its sort direction; the one-argument constructor defaults
		/// to ascending.
		/// </summary>
		private class InnerPropertyData
		{
			private System.String _name;
			private System.ComponentModel.ListSortDirection _listSortDirection;
			public InnerPropertyData(string Name, System.ComponentModel.ListSortDirection listSortDirection)
			{
				_name = Name;
				_listSortDirection = listSortDirection;
			}
			public InnerPropertyData(System.String Name)
			{
				_name = Name;
				_listSortDirection = System.ComponentModel.ListSortDirection.Ascending;
			}
			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}
			public System.ComponentModel.ListSortDirection listSortDirection
			{
				get
				{
					return _listSortDirection;
				}
				set
				{
					_listSortDirection = value;
				}
			}
		}
	}
}
