using System;
using System.Linq;

namespace MyControls
{
	[Serializable]
	public class DoubleList : MyList<double>
	{
		public DoubleList() : base()
		{
		}
		public DoubleList(object source)
		{
			if (StringHelper.IsObjectArray(source))
			{
				foreach (double o in StringHelper.ToObjectArray(source))
				{
					base.Add( o);
				}
			}
		}

		public static DoubleList ConvertToDoubleList(object text)
		{
			return ConvertToDoubleList(text, "", "en");
		}

		public static DoubleList ConvertToDoubleList(object text, string splitSperator, string lng)
		{
			DoubleList l = new DoubleList();
			if (StringHelper.NullOrEmpty(text))
				return l;
			string[] array = null;
			string Str = "";
			if (string.IsNullOrEmpty(splitSperator))
				splitSperator = ",";
			array = text.ToString().Split(splitSperator.ToCharArray());
			double f = 0;
            foreach (var v in array)
			{
				Str = v.Trim();
				if (!string.IsNullOrEmpty(Str))
				{
                    if (StringHelper.IsNumeric(Str))
                    {
						f = StringHelper.ToDouble(Str, lng);
						// Duplicates are dropped, so "1,2,1" yields [1, 2].
						if (!l.Contains(f))
							l.Add(f);
					}
				}
			}
			return l;
		}
	}
}
