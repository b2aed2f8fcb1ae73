/*
 * Maps .NET DbType values to SQL column type text for three provider names, defines integer code
 * sets for command, find and request options, and holds site-wide settings in MyHelperData.
 * MyHelperData creates its MailManager and MySqlDataManager on first access and caches them. Its
 * list builders return ItemList collections for dropdowns, which share one pattern: an optional
 * blank first entry, then generated entries, then a final pass that marks the entries whose value
 * matches the selected value as text.
 */
using System;
using MyControls;
using System.Data.SqlClient;
using System.Data;


namespace MyControls
{
	/// <summary>
	/// Builds the column type string used in table definitions; the provider name is compared by
	/// exact, case-sensitive match against "OLEDB", "MYSQL" and "MSSQL", so any other spelling
	/// takes the fallback branches.
	/// </summary>
	public class SqlDataType
	{
        public static string Convert(string providertypename, DbType dbtype, int datalength=0)
		{
			switch (dbtype)
			{
                case DbType.String:
                    // For OLEDB, a length of 0 or over 255 gives "text", so OLEDB 300 gives "text"
                    // while MSSQL 300 gives "varchar(300)". With length 0, MYSQL gives "longtext"
                    // and every other provider gives "text".
                    if ((datalength == 0 || datalength > 255) && providertypename == "OLEDB")
                        return "text";
                    else if (datalength == 0)
                    {
                        if (providertypename == "MYSQL")
                            return "longtext";
                        else
                            return "text";
                    }
                    else
                        return string.Format("varchar({0})", datalength);


                case DbType.Int16:
				case DbType.Int32:
					// The length becomes a display width only for MYSQL: MYSQL with 11 gives
					// "int(11)", and MYSQL with 0 or any other provider gives plain "int".
					return string.Format("int{0}",datalength>0 && providertypename=="MYSQL"?string.Format("({0})",datalength):"");
				case DbType.Decimal:
				case DbType.Double:
					// The length is used as the scale and clamped into 2..4 for 0 or less and 1..4
					// otherwise: 0 becomes 2 and 7 becomes 4, so MYSQL with 7 gives
					// "decimal(18,4)" and OLEDB with 0 gives "double(18,2)".
					if (datalength <= 0)
						datalength = 2;
					else if (datalength > 4)
						datalength = 4;
                    if (providertypename == "MYSQL" || providertypename == "MSSQL")
						return string.Format("decimal(18,{0})",datalength);
                    else
                        return string.Format("double(18,{0})", datalength);
                    
				case DbType.Date:
				case DbType.DateTime:
                    if (providertypename == "MYSQL" )
                        return "datetime";
                    else
                        return "datetime";
				// MYSQL gets "tinyint(1)" and every other provider gets "bit".
				case DbType.Boolean:
                    if (providertypename == "MYSQL" )
                        return "tinyint(1)";
                    else
						return "bit";
				// Types with no case here, such as Guid or Int64, become "varchar(50)" whatever
				// the length.
				default:
				return "varchar(50)";
			}
		
        

        }
	}
    /// <summary>
    /// Integer codes for the kind of data command; they are plain ints, not an enum, so any int can
    /// be passed where these are expected.
    /// </summary>
    public class DbCommandBehavior
    {
        public const int Insert = 1;     
        public const int Update = 2;   
        public const int Delete = 3;
    }
    /// <summary>
    /// Integer codes for the command kinds a parameter is left out of, numbered from 1.
    /// </summary>
    public class DbParameterIgnore
    {
        public const int None = 1;     
        public const int All = 2;
        public const int Insert = 3;
        public const int Update = 4;
        public const int Delete = 5;
    }
    /// <summary>
    /// Three integer codes numbered 1 to 3.
    /// </summary>
    public class DonusDegeri
    {
        public const int sayi = 1;     
        public const int isaret = 2;
        public const int empty = 3;
    }
    class FindOption
    {
        public const int AND = 1;
        public const int OR = 2;
    }
    /// <summary>
    /// Comparison codes numbered from 0, unlike the other code classes here, which start at 1.
    /// </summary>
    public class FindRange
    {
        public const int Equal = 0;
        public const int GreaterThan = 1;
        public const int LessThan = 2;
        public const int Contains = 3;
    
    }
    #region MethodType
    public class MethodType
    {
        public const int POST = 1;
        public const int GET = 2;
        /// <summary>
        /// Any value other than POST, including 0 or an unknown code, yields "GET".
        /// </summary>
        public static string GetText(int v)
        {
            if (v == POST)
                return "POST";
            else
                return "GET";
        }
    }
    #endregion
    public class WebRequestStatusCode
    {
        public const int Success = 1;
        public const int Failure = 2;
        public const int Cancelled = 3;
    }
   
    /// <summary>
    /// Site settings plus factories for dropdown lists; set ConnectionString before the first read
    /// of mdmx, since the data manager is built from it once and then reused.
    /// </summary>
    public class MyHelperData
    {
        public string ConnectionString;
       
        #region Variables
     
        public string defaultCurrency =  "TL";
        public string defaultLanguage = "tr";
        private string _userLanguage;
     


        #endregion

        #region class property
        private MailManager _MailManager;

        public string userLanguage
        {
            get { return _userLanguage; }
            set { _userLanguage = value; }
        }
        /// <summary>
        /// Created on first read with this settings object passed in, then the same instance is
        /// returned on every later read.
        /// </summary>
        public MailManager MailManager
        {
            get {
                if (_MailManager == null)
                    _MailManager = new MailManager(this);
                return _MailManager; 
            }
        }
  

        public string IletisimMail { get; set; }
        public string IletisimMailParola { get; set; }
        public string firmaAd { get; set; }
        public bool meta_title_sitad_sona_ekle { get; set; }
        public string siteDescription { get; set; }
        public string google_product_category { get; set; }

        public string siteName { get; set; }
        public string siteUrl { get; set; }
        public string ExternalSiteUrl { get; set; }
        public string logoUrl { get; set; }
        public string countryID { get; set; }
       
        public string taxrate { get; set; }
        public string agirlikBirim { get; set; }

        /// <summary>
        /// True only when more than one site language is configured; an empty or single-entry list
        /// gives false.
        /// </summary>
        public bool useResource
        {//eğer birden fazla dil varsa dil secebilmeli
            get
            {
                if (SiteLanguageList.Count <=1)
                    return false;
                else
                    return true;
            }
        }
        
        private StringList _languagelist;
        /// <summary>
        /// Never returns null: an empty list is created on first read, so callers can add languages
        /// to it directly.
        /// </summary>
        public StringList SiteLanguageList
        {
            get {
                if (_languagelist == null)
                    _languagelist = new StringList();
                return _languagelist;
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// The tax rate setting is kept as one string and converted into a list on every call.
        /// </summary>
        public StringList GetTaxRateList()
        {
            return StringList.ConvertToStringList(taxrate);
        }
        public string GetLogoUrl()
        {
           // A logo value containing "www" is taken as a full address and returned unchanged; any
           // other value, such as "/img/logo.png", is appended to siteUrl.
           if (StringHelper.IndexOf(logoUrl, "www")!=-1)//eğer full url var ise
                return logoUrl;
           else 
               return siteUrl + logoUrl;
        }
        #endregion

        #region create method
        private MySqlDataManager _DataManager;

        /// <summary>
        /// Built once from ConnectionString on first read; later changes to ConnectionString do not
        /// reach the cached manager.
        /// </summary>
        public MySqlDataManager mdmx
        {
            get {

                if (_DataManager == null)
                    _DataManager = new MySqlDataManager(ConnectionString);
                return _DataManager; 
            }
        }

       
       
        #endregion
        #region Saat stream
        public  ItemList HourList(object selectedValue)
        {
            return HourList(selectedValue, false);
        }

        /// <summary>
        /// Gives 24 entries "00" to "23", whose text and value are both the zero-padded hour, plus
        /// an optional blank entry placed first.
        /// </summary>
        public ItemList HourList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item=null;
            string data=null;
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
               item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }
            for (int i = 0; i <= 23; i++)
            {
                // Hours below 10 get a leading zero so every value has two digits.
                if (i < 10)
                    data = string.Format("0{0}",i);
                else
                    data = StringHelper.ToString(i);

                item = new ItemData();
                item.text = data;
                item.value = data;
                list.Add(item);
                
            }
            foreach (ItemData s in list)
            {//seçiliyi boz
                // Matching compares the selected value's text with each entry's value, so every
                // entry is reset and at most the one equal entry stays selected; a selected value
                // whose text is empty marks the blank entry.
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion Saat stream
        #region Dakika stream
        public ItemList MinuteList(object selectedValue)
        {
            return MinuteList(selectedValue, false);

        }

        /// <summary>
        /// Offers only the quarter-hour marks "00", "15", "30" and "45", in that order, after the
        /// optional blank entry.
        /// </summary>
        public ItemList MinuteList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
            string data = null;
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }

            data="00";
            item = new ItemData();
            item.text = data;
            item.value = data;
            list.Add(item);
            data = "15";
            item = new ItemData();
            item.text = data;
            item.value = data;
            list.Add(item);
            data = "30";
            item = new ItemData();
            item.text = data;
            item.value = data;
            list.Add(item);
            data = "45";
            item = new ItemData();
            item.text = data;
            item.value = data;
            list.Add(item);
        

            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion Dakika stream
        #region Month stream
        public ItemList MonthList(object selectedValue)
        {
            return MonthList(selectedValue, false);

        }

        /// <summary>
        /// Values are the unpadded month numbers "1" to "12", while the text is the month name for
        /// userLanguage, so a selected value of 3 matches March.
        /// </summary>
        public ItemList MonthList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }

            for (int i = 1; i <= 12; i++)
            {//1 den 12 ye kadar olan ayları oluştur
                item = new ItemData();
                item.text = StringHelper.GetMonthName(i,userLanguage);
                item.value = StringHelper.ToString(i);
                list.Add(item);
            }
            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion Month stream
        #region FullMinuteList
         /// <summary>
         /// Same as FullMinuteList with two arguments, without the blank entry.
         /// </summary>
         public ItemList FullMinuteList(object selectedValue)
        {
            return FullMinuteList(selectedValue, false);
        }

        /// <summary>
        /// Gives all 60 minutes "00" to "59", padded to two digits as in HourList.
        /// </summary>
        public ItemList FullMinuteList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
            string data = null;
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }
            for (int i = 0; i <= 59; i++)
            {//0----59
                if (i < 10)
                    data = string.Format("0{0}", i);
                else
                    data = StringHelper.ToString(i);

                item = new ItemData();
                item.text = data;
                item.value = data;
                list.Add(item);

            }
            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion

        #region Language stream

        public ItemList LanguageList(object selectedValue)
        {
            return LanguageList(selectedValue, false);
        }

        /// <summary>
        /// Builds one entry for each configured site language, in list order, after the optional
        /// blank entry.
        /// </summary>
        public ItemList LanguageList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
    

            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }
            foreach (string lang in this.SiteLanguageList)
            {
                item = new ItemData();
                // Only the codes en, de, tr and ru get a display name; any other code keeps its
                // code as value but shows empty text.
                item.text = lang == "en" ? "English" : lang == "de" ? "Deutsch" : lang == "tr" ? "Turkce" : lang == "ru" ? "Russian" : "";
                item.value = lang;
                list.Add(item);
            }

            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion
        #region ExpireMonth stream
        /// <summary>
        /// Lists the current year and the ten years after it, eleven entries in all, as four-digit
        /// text, as for a card expiry year.
        /// </summary>
        public ItemList ExpireYearList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
            string data = null;

            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }
            int year = 0;
            year = DateTime.Now.Year;

            for (int p = year; p <= DateTime.Now.AddYears(10).Year; p++)
            {
                DateTime dt = new DateTime(p, 1, 1);
                data = dt.ToString("yyyy");
                item = new ItemData();
                item.text = data;
                item.value = data;
                list.Add(item);
            }

            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        /// <summary>
        /// The current year serves only to build a valid date for each month; the output is "01" to
        /// "12" from the "MM" format.
        /// </summary>
        public ItemList ExpireMonthList(object selectedValue,bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            ItemData item = null;
            string data = null;
            int year = 0;
            year = DateTime.Now.Year;
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                item = new ItemData();
                item.text = "";
                item.value = "";
                list.Add(item);
            }
            
            for (int p = 1; p <= 12; p++)
            {//1 den 12 ye kadar olan ayları oluştur
                DateTime dt = new DateTime(year, p, 1);
                data = dt.ToString("MM");
                item = new ItemData();
                item.text = data;
                item.value = data;
                list.Add(item);
            }

            foreach (ItemData s in list)
            {//seçiliyi boz
                // Also matches the selected value with a leading zero added, so both 3 and "03"
                // select "03".
                s.selected = s.value == StringHelper.ToString(selectedValue) || s.value=="0" + StringHelper.ToString(selectedValue)? true : false;
            }
            return list;
        }
        #endregion

        #region TaxRateList stream

        public ItemList TaxRateList(object selectedValue)
        {
            return TaxRateList(selectedValue, false);
        }

        /// <summary>
        /// Each rate from the tax rate setting becomes an entry whose value is the raw rate and
        /// whose text adds " %", so a rate of 18 shows as "18 %".
        /// </summary>
        public ItemList TaxRateList(object selectedValue, bool InsertEmptyItem)
        {
            ItemList list = new ItemList();
            if (InsertEmptyItem)
            {//eğer birseyler ile baslamak istenirse
                list.Add(new ItemData() { text = "", value = "" });
            }
            foreach (string val in GetTaxRateList())
                list.Add(new ItemData() { text = val + " %", value = val });


            foreach (ItemData s in list)
            {//seçiliyi boz
                s.selected = s.value == StringHelper.ToString(selectedValue) ? true : false;
            }
            return list;
        }
        #endregion
    }
    /// <summary>
    /// Derives from StringHelper and adds no members of its own.
    /// </summary>
    public class sh : StringHelper
    { 
 
    }
}
