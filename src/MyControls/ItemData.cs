/*
 * Holds one entry's text, value, flags, numbered spare values and two child collections that are
 * created when first read, not when the item is built. Items are filled through the setters or one
 * of the constructors.
 */
using System;

namespace MyControls
{
    public class ItemData
    {
        public string ItemID { get; set; }
        public string text { get; set; }
        public string value { get; set; }
        public bool hidden { get; set; }
        public string html { get; set; }

        public string navigateUrl { get; set; }
        public string ImageUrl { get; set; }

        public bool selected { get; set; }
        public object ekstra { get; set; }
        public int sira { get; set; }

        public int count { get; set; }

        public int count1 { get; set; }
        public int count2 { get; set; }
        public int count3 { get; set; }
        public int count4 { get; set; }
        public string value1 { get; set; }
        public string value2 { get; set; }
        public string value3 { get; set; }
        public string value4 { get; set; }
        public int Index { get; set; }
        public object ekstra1 { get; set; }
        public object ekstra2 { get; set; }
        public object ekstra3 { get; set; }
        public object ekstra4 { get; set; }
        public string cssClass { get; set; }
        public string style { get; set; }


        private ItemList _childlist;
        public ItemList ChildList
        {
            get
            {
                // A new empty list is built here when StringHelper.IsNull reports the field as
                // null. Callers can then read ChildList and add to it without creating it first.
                if (StringHelper.IsNull(_childlist))
                {
                    _childlist = new ItemList(null);
                }
                return _childlist;
            }
            set
            {
                _childlist = value;
            }
        }
        private StringList _StringChildList;
        public StringList StringChildList
        {
            get
            {
                // This uses the same create-on-read rule as ChildList, so StringChildList can also
                // be used without being set.
                if (StringHelper.IsNull(_StringChildList))
                {
                    _StringChildList = new StringList();
                }
                return _StringChildList;
            }
            set
            {
                _StringChildList = value;
            }
        }
        public ItemData()
        {
        }

        /// <summary>
        /// Only text and value are copied from serviceparams, and StringHelper.GetStringParamValue
        /// reads each one. With a null argument, every property keeps its default: null strings,
        /// zero numbers and false flags.
        /// </summary>
        public ItemData(object serviceparams)
        {
            if (serviceparams != null)
            {
                text = StringHelper.GetStringParamValue(serviceparams, "text");
                value = StringHelper.GetStringParamValue(serviceparams, "value");
            }
        }

        public ItemData(string text, string value)
        {
            this.text = text;
            this.value = value;
        }

        /// <summary>
        /// The ekstra object is stored as passed.
        /// </summary>
        public ItemData(string text, string value, object ekstra)
        {
            this.text = text;
            this.value = value;
            this.ekstra = ekstra;
        }

    }
}
