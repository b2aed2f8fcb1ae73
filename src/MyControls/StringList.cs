/*
 * Holds strings and adds builder-style helpers. ConvertToStringList splits text on each separator
 * character (comma by default), trims the pieces and drops blanks, keeping duplicates.
 * AddNotContains appends only values that StringHelper.Equals finds absent. Append and
 * AppendFormat add entries that ToStringAndClear joins with commas before emptying the list.
 */
using System;

namespace MyControls
{
	[Serializable]
	public class StringList : MyList<string>
	{
		public StringList() : base()
		{
		}
		public StringList(object source)
		{
			if (StringHelper.IsObjectArray(source))
			{
				foreach (string o in StringHelper.ToObjectArray(source))
				{
					base.Add( o);
				}
			}
		}
		public static StringList ConvertToStringList(object text)
		{
			return ConvertToStringList(text, "");
		}
		public static StringList ConvertToStringList(object text, string splitSperator)
		{
			StringList l = new StringList();
			if (StringHelper.NullOrEmpty(text))
				return l;
			string[] array = null;
			string Str = "";
			if (string.IsNullOrEmpty(splitSperator))
				splitSperator = ",";
			array = text.ToString().Split(splitSperator.ToCharArray());
			foreach (var v in array)
			{
				Str = v.Trim();
				if (!string.IsNullOrEmpty(Str))
				{
					l.Add(Str);
				}
			}
			return l;
		}
		public void AddNotContains(string value)
		{
			if (StringHelper.NotNullOrEmpty(value))
			{
				bool isFind = false;
                foreach (var item in this)
				{
					if (StringHelper.Equals(item, value))
					{
						isFind = true;
						break;
					}
				}
				if (isFind == false)
					this.Add(value);
			}
		}
		public bool AddNotContainsSplit(string value, string splitsperator)
		{
            if (StringHelper.NotNullOrEmpty(value))
			{
                foreach (var item in StringHelper.Split(value, splitsperator))
				{
                    // Each piece goes through AddNotContains, so pieces already present are
                    // skipped. The return value reports only whether value was non-empty.
                    this.AddNotContains(item);
                }
                return true;
			}
            return false;
        }

		public void Append(string value)
		{
			this.Add(value);
		}
		public void AppendFormat(string format, params object[] args)
		{
			this.Add(string.Format(format,args));
		}

		public string ToStringAndClear()
		{
			// ToString joins with "," and no space, so "a" and "b" give "a,b".
			var textresult = this.ToString("", false);
			this.Clear();
			return textresult;
        }
    }
}
