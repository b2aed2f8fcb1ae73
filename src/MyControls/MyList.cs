/*
 * Extends List<T> with lookups, filters and sorting that read item properties by name through
 * MyClassManager.GetPropertyValue and test them in CompareValues using the StringSearchOption
 * codes. Sorting passes a MyComparer built from an ORDER BY style string to List<T>.Sort, and the
 * string helpers join property values with a separator. Several members hide List<T> members with
 * new, so they apply only when the static type is MyList<T>; through a List<T> reference the base
 * members run. foreach over a MyList uses MyListEnumerator, which reads through the
 * bounds-tolerant indexer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using System.Collections;

namespace MyControls
{
	[Serializable]
	public class MyList<T> : List<T> 
	{
        public string cachekey;
		public int TotalRowCount { get; set; }
		public double MinValue { get; set; }
		public bool reload = true;
		public delegate void OnReloadEventHandler();
		public MyList() : base()
		{
		}
        /// <summary>
        /// Keeps only page Index (zero-based) of size PageSize: with 25 items, size 10 and Index 2,
        /// items 20 to 24 remain. Nothing changes for a negative Index or when one page holds
        /// everything. An Index past the last page leaves the list empty.
        /// </summary>
        public void FilterPagedView(int PageSize, int Index)
        {
            if (Index < 0)
                return ;
            if (PageSize >= this.Count)
                return ;
            MyList<T> tempList = new MyList<T>();
            int firstindex = PageSize * Index;
            int lastindex = PageSize * (Index + 1);
            lastindex = (lastindex >= this.Count ? this.Count : lastindex);
            for (int i = firstindex; i <= lastindex - 1; i++)
                tempList.Add(this[i]);
            // The page was copied out first because Clear discards the items it is built from.
            this.Clear();
            foreach (var item in tempList)
			{
                this.Add(item);
            }
        }


		/// <summary>
		/// Calls action with each item and its zero-based position.
		/// </summary>
		public void each(Action<T, int> action)
		{
			if (StringHelper.NotNullOrEmpty(this))
			{
				int indx = 0;
				foreach (T v in this)
				{
					action(v, indx);
					indx += 1;
				}
			}
		}
		public new bool Contains(T item)
		{
			return base.Contains(item);
		}
		public bool Contains(string PropertyName, string ValuesToFind)
		{
			return this.Contains(PropertyName, ValuesToFind, StringSearchOption.Equal);
		}

		public bool Contains(string PropertyName, string ValuesToFind, int compareType)
		{
			if (string.IsNullOrEmpty(PropertyName))
				return false;

			if (string.IsNullOrEmpty(ValuesToFind))
				return false;

			object valueOfX = null;
			bool boolResult = false;
			string valueToFind = null;
			foreach (T x in this)
			{
                valueOfX= MyClassManager.GetPropertyValue(x, PropertyName);
				boolResult = false;
				// Each comma-separated value is tried untrimmed. The search stops at the first
				// item whose property matches any of them.
				foreach (var strValue in ValuesToFind.Split(','))
				{
					valueToFind = strValue;
					boolResult = CompareValues(valueOfX, valueToFind, compareType);
					if (boolResult)
						break;
				}
				if (boolResult)
					break;
			}
			return boolResult;
		}



		public new void Sort(string propertyName, ListSortDirection listSortDirection)
		{
			string dir = "ASC";
			if (listSortDirection == ListSortDirection.Descending)
				dir = "DESC";
			// Builds a string such as "Name DESC" for MyComparer to parse; this.Sort then resolves
			// to the MyComparer overload.
			MyComparer<T> SortHelper = new MyComparer<T>(string.Format("{0} {1}", propertyName, dir));
			this.Sort(SortHelper);
		}
		public MyList<T> GetTop(int topCount)
		{
            if (this.Count == 0)
                return new MyList<T>();
			T[] tmp = null;
			// topCount is clamped to Count, so GetTop(5) on three items returns all three.
			tmp = this.GetRange(0, topCount > this.Count ? this.Count : topCount);
			MyList<T> list = new MyList<T>();
			foreach (T dr in tmp)
				list.Add(dr);
			return list;
		}
		public new void Sort(string OrderBy)
		{
			MyComparer<T> HelperClass = new MyComparer<T>(OrderBy);
			base.Sort(HelperClass);
		}
		public new void Sort(MyComparer<T> Value)
		{
            base.Sort(Value);
		}

		/// <summary>
		/// Shared cursor for IsFirstItem and IsLastItem, which ignore their argument and assume one
		/// call per item, in order. Mixing both in one pass moves the same cursor; call ResetIndex
		/// to start a new pass.
		/// </summary>
		private int ItemIndex;
		public void ResetIndex()
		{
			ItemIndex = 0;
		}
		public bool IsLastItem(T i)
		{
			if (this.Count == 0)
				return false;
			// With three items, successive calls return false, false, true, and then the cursor
			// wraps to 0 for the next pass.
			if (ItemIndex == this.Count - 1)
			{
				//Son Elemanı Geçtiğine Göre bir Sonrakinde Tekrar Başa Dönsün.
				ItemIndex = 0;
				return true;
			}
			else
			{
				ItemIndex += 1;
				return false;
			}
		}
		public bool IsFirstItem(T i)
		{
			if (this.Count == 0)
				return false;
			if (ItemIndex == 0)
			{
				// The modulo keeps a single-item list at 0, so there every call returns true. With
				// three items, calls return true, false, false, true.
				ItemIndex = 1 % this.Count;
				return true;
			}
			else
			{
				ItemIndex = (ItemIndex + 1) % this.Count;
				return false;
			}
		}
		public new T this[int index]
		{
			get
			{
				// Indexes at or past Count return default(T) instead of throwing; negative indexes
				// still reach the base indexer.
				if (index <= this.Count - 1)
					return base[index];
				else
					return default(T);
			}
			set { base[index] = value; }
		}
        public MyList<T> Find(string PropertyName, string ValueToFind)
        {
			return Find(PropertyName, ValueToFind, StringSearchOption.Equal);
		}
        public MyList<T> Find(string PropertyName, string ValueToFind, int compareType)
		{
            MyList<T> Tmp = new MyList<T>();
			object valueOfX = null;
            foreach (var item in this)
			{
                valueOfX = MyClassManager.GetPropertyValue(item,PropertyName);
				if (CompareValues(valueOfX, ValueToFind, compareType))
					Tmp.Add(item);
			}
			return Tmp;
		}

		public StringList getIDList(string IdName)
		{
			StringList arr = new StringList();
            object id= null;
			bool Hit = false; ;
			foreach (var x in this)
			{
                id = MyClassManager.GetPropertyValue(x, IdName);
				// Collects distinct non-empty ids as strings, in the order first seen.
				if ((id != null) && (!string.IsNullOrEmpty(id.ToString())))
				{
					Hit = false;
					foreach (var s in arr)
					{
						if (s == id.ToString())
						{
							Hit = true;
							break;
						}
					}
					if (Hit == false)
						arr.Add(id.ToString());
				}
			}
			return arr;
		}
        public T FindValue(string PropertyName, string ValueToFind, int compareType, bool FindProperty)
		{
			if (string.IsNullOrEmpty(PropertyName))
				return default(T);
			if (string.IsNullOrEmpty(ValueToFind))
				return default(T);
			object valueOfX = null;
			foreach (T x in this)
			{
                valueOfX = MyClassManager.GetPropertyValue(x,PropertyName);
				if (CompareValues(valueOfX, ValueToFind, compareType) == true)
				{
                    return x;
				}
			}
			return default(T);
		}
        public MyList<T> FindValues(Dictionary<string, string> PropertyNameValue, int compareType)
        {
            // Null or empty criteria return null, not an empty list.
            if (PropertyNameValue == null || PropertyNameValue.Count == 0)
                return null;
            MyList<T> Result = new MyList<T>();
            object obj1 = null;
            object  obj2= null;
            int recordCnt = PropertyNameValue.Count;
            int equalCnt = 0;
            foreach (T item in this)
            {
                equalCnt = 0;
                foreach (string key in PropertyNameValue.Keys)
                {
                    obj1 = MyClassManager.GetPropertyValue(item, key);
                    obj2 = PropertyNameValue[key];
                    if (CompareValues(obj1, obj2, compareType))
                        equalCnt++;
                }
                // An item is kept only when every key matched, an AND across all properties.
                if (recordCnt == equalCnt)
                {
                    Result.Add(item);
                }
            }
            return Result;
        }
		public MyList<T> FindValues(string[] PropertyNames, string[] ValuesToFind, int compareType)
		{
            var Result = new MyList<T>();
			bool boolResult = false;
			object valueOfX = null;
			foreach (T x in this)
			{
				// An item is added once for each value that any of the properties matches, so it
				// can appear more than once.
				foreach (string strValue in ValuesToFind)
				{
					boolResult = false;
					foreach (string s in PropertyNames)
					{
                        valueOfX= MyClassManager.GetPropertyValue(x,s);
						if (CompareValues(valueOfX, strValue, compareType))
						{
							boolResult = true;
						}
					}
					if (boolResult)
					{
						Result.Add(x);
					}
				}
			}
			return Result;
		}
		public MyList<T> FindValues(string PropertyName, string[] ValuesToFind, int compareType)
		{
			string[] x = new string[]{ PropertyName};
			return this.FindValues(x, ValuesToFind, compareType);
		}
		public MyList<T> FindValues(string PropertyName, string[] ValuesToFind)
		{
			return this.FindValues(PropertyName, ValuesToFind, StringSearchOption.Equal);
		}

		private bool CompareValues(object valueOfX, object ValueToFind, int compareType)
		{
			switch (compareType)
			{
				case StringSearchOption.Equal:
					// Equal uses object.Equals, so the types must agree: an int property holding 5
					// does not equal the string "5". The other options compare string forms,
					// ignoring case, and a null on either side is a miss.
					if (valueOfX != null && valueOfX.Equals( ValueToFind))
						return true;
					break;
				case StringSearchOption.EndsWith:
					if (valueOfX != null && ValueToFind != null)
						if (valueOfX.ToString().EndsWith(ValueToFind.ToString(), StringComparison.InvariantCultureIgnoreCase))
							return true;
					return false;
				case StringSearchOption.Contains:
					if (valueOfX != null && ValueToFind != null)
						if (valueOfX.ToString().IndexOf(ValueToFind.ToString(), StringComparison.InvariantCultureIgnoreCase) != -1)
							return true;
					return false;
				case StringSearchOption.StartsWith:
					if (valueOfX != null && ValueToFind != null)
						if (valueOfX.ToString().StartsWith(ValueToFind.ToString(), StringComparison.InvariantCultureIgnoreCase))
							return true;
					return false;
				default:
					return false;
			}
			return false;
		}
		public new T[] ToArray()
		{
			return base.ToArray();
		}
		public new T[] GetRange(int Index, int Count)
		{
			int ListCount = this.Count;
			// A range that runs past the end is cut there: with ten items, GetRange(8, 5) returns
			// items 8 and 9.
			if (Index + Count <= ListCount)
			{
				return base.GetRange(Index, Count).ToArray();
			}
			else
			{
				return base.GetRange(Index, ListCount - Index).ToArray();
			}
		}
		public List<T> ConvertToGenericList()
		{
			// Returns the same instance, so changes made through the result change this list.
			return this;
		}
        public ItemList GetItemList(string TextField, string ValueField)
        {
			return ItemList.ConvertToItemList(this, TextField, ValueField,null);
        }

		private T Converter(object value)
		{
			return (T)value;
		}
		public override string ToString()
		{
			return base.ToString();
		}
		public void AddNotNull(T value)
		{
            if(StringHelper.NotNull(value))
                this.Add(value);
		}
		public void AddNotNullOrEmpty(T value)
		{
            if(StringHelper.NotNullOrEmpty(value))
                this.Add(value);
		}
		public string ToString(string PropertyName)
		{
			return this.ToString(PropertyName, false);
		}
		public string ToString(string PropertyName, bool AddSpace)
		{
			return this.ToString(PropertyName, AddSpace, ",");
		}
		public string ToString(string PropertyName, bool AddSpace, string Sperator)
		{
			if (StringHelper.NullOrEmpty(this))
				return string.Empty;
			StringBuilder Q = new StringBuilder();
			object V = null;
			foreach (T x in this)
			{
				// Without a property name the items themselves are joined; null values are
				// skipped.
				if (StringHelper.NullOrEmpty(PropertyName))
				{
					V = x;
				}
				else
				{
					V = MyClassManager.GetPropertyValue(x, PropertyName);
				}
				if (V != null)
				{
					Q.Append(V.ToString());
					if (AddSpace == true)
						Q.AppendFormat("{0} ", Sperator);
					else
						Q.Append(Sperator);
				}
			}
			// Trim and then TrimEnd drop the trailing separator: "a" and "b" with AddSpace and ","
			// give "a, b, ", which becomes "a, b". TrimEnd removes any of the separator's
			// characters, so a last value ending in one of them loses it too.
			return Q.ToString().Trim().TrimEnd(Sperator.ToCharArray());
		}


        public string ToResourceString(string PropertyName, bool AddSpace, string Sperator=",")
		{
			if (this.Count == 0)
				return string.Empty;
			StringBuilder Q = new StringBuilder();
			object V = null;
			foreach (T x in this)
			{
                V= MyClassManager.GetPropertyValue(x, PropertyName);
                // Unlike ToString, this needs a property name, and it skips null or empty values.
                if (StringHelper.NotNullOrEmpty(V))
                {
                    Q.Append(StringHelper.ToString(V));
                    if (AddSpace == true)
                        Q.AppendFormat("{0} ", Sperator);
                    else
						Q.Append(Sperator);
				}
			}
			return Q.ToString().Trim().TrimEnd(Sperator.ToCharArray());
		}
		/// <summary>
		/// c must be at least Count long. Each slot gets the result of
		/// SerializeManager.CloneObjectt for the item at the same position.
		/// </summary>
		public void CloneTo(ref T[] c)
		{
			int i = 0;
			foreach (T obj in this)
			{
				c[i] =(T)SerializeManager.CloneObjectt(obj);
				i = i + 1;
			}
		}

        public new IEnumerator<T> GetEnumerator()
        {
            return new MyListEnumerator<T>(this);
        }
    }


    /// <summary>
    /// Walks the list by position starting from -1 and reads Count again on each MoveNext. Unlike
    /// List&lt;T&gt;'s enumerator, it does not throw when the list changes during enumeration.
    /// </summary>
    class MyListEnumerator<T> : IEnumerator<T>
    {
        private MyList<T> list;
        private int index = -1;   // -1 = not started

        public MyListEnumerator(MyList<T> list)
        {
            this.list = list;
        }

        public T Current
        {
            get { return list[index]; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        public void Dispose()
        {
            // After the list reference is dropped, any later MoveNext or Current throws
            // NullReferenceException.
            list = null;
        }

        public bool MoveNext()
        {
            return ++index < list.Count;
        }

        public void Reset()
        {
            index = -1;
        }
    }
}
