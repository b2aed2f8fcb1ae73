/*
 * Supports data binding and database parameters. BaseDataClass passes property binding on to
 * SerializeManager and creates its own MyHelperData when first needed, while BaseManagerClass is
 * handed its helper in the constructor. MyClassManager reads and writes properties by name through
 * reflection and puts a default by type in place of null or empty input. CustomData and
 * CustomDataList hold key/value entries. MyDbParameter keeps parameter settings as plain ints and,
 * from a DbCommand, builds a provider DbParameter whose value is adjusted by DbType. DbServiceData
 * reads its fields from a parameter object and turns its dataparams entry into a
 * MyDbParameterCollectionn.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Common;
using System.Reflection.Emit;

namespace MyControls
{
    /// <summary>
    /// The helper backing field is marked NonSerialized, so after deserialization it is null and
    /// the helper getter builds a fresh one.
    /// </summary>
    [Serializable]
    public abstract class BaseDataClass
    {
        /// <summary>
        /// Passes every argument through to SerializeManager.SetPropertyValue in the same order;
        /// propertyname defaults to an empty string and defaultValue to null.
        /// </summary>
        protected void SetPropertyValue(
                                                object objdata,
                                                string keyprefix,
                                                string key,
                                                object objclass,
                                                string propertyname = "",
                                                object defaultValue = null)
        {
            MyControls.SerializeManager.SetPropertyValue(
                                                            objdata,
                                                            keyprefix,
                                                            key,
                                                            objclass,
                                                            propertyname,
                                                            defaultValue);

        }
        [NonSerialized]
        private MyHelperData _helper;

        /// <summary>
        /// Creates a MyHelperData on first read, so derived classes never see null here even after
        /// deserialization or after the setter was given null.
        /// </summary>
        [ScriptIgnore]
        protected MyHelperData helper
        {
            get
            {
                if (StringHelper.IsNull(_helper))
                    _helper = new MyHelperData();
                return _helper;
            }
            set
            {
                _helper = value;
            }

        }
        /// <summary>
        /// Does nothing here; derived classes override it to fill their properties from objdata,
        /// with keyprefix passed along to SetPropertyValue.
        /// </summary>
        public virtual void databind(object objdata, string keyprefix)
        {

        }
    }
    /// <summary>
    /// Unlike BaseDataClass, this never creates a helper itself; it uses the instance given to the
    /// constructor.
    /// </summary>
    public abstract class BaseManagerClass
    {
        [ScriptIgnore]
        protected MyHelperData helper;
        /// <summary>
        /// Reads through helper on every call, so a manager built with a null helper throws
        /// NullReferenceException here.
        /// </summary>
        [ScriptIgnore]
        protected MySqlDataManager mdmx
        {
            get
            {
                return this.helper.mdmx;
            }
        }

        public BaseManagerClass(MyHelperData h)
        {
            this.helper = h;
        }

    }
    public class MyClassManager
    {
        /// <summary>
        /// IgnoreCase makes name lookups case-insensitive, so "name" finds a property called Name;
        /// Static and FlattenHierarchy also let static properties declared on base classes match.
        /// </summary>
        public const BindingFlags bf = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static |
                         BindingFlags.Public | BindingFlags.FlattenHierarchy;
        /// <summary>
        /// Returns null when no property matches the name; otherwise returns the property's value,
        /// except for TextData properties, where the value of that object's own value property is
        /// returned.
        /// </summary>
        public static object GetPropertyValue(
                                                 object PropertyClass,
                                                 string PropertyName)
        {
            object result = null;
            // Type.GetProperty throws AmbiguousMatchException if more than one property matches,
            // for example two names that differ only in case under IgnoreCase.
            PropertyInfo propInfo = PropertyClass.GetType().GetProperty(PropertyName, bf);
            if (StringHelper.NotNull(propInfo))
            {
                if (propInfo.PropertyType == typeof(TextData))
                {
                    object obj = null;
                    PropertyInfo pp = null;
                    obj = propInfo.GetValue(PropertyClass, null);
                    // If the TextData instance has no property named value, result stays null.
                    pp = obj.GetType().GetProperty("value", bf);
                    if (pp != null)
                        result = pp.GetValue(obj, null);
                }

                else
                    result = propInfo.GetValue(PropertyClass, null);
                return result;

            }
            return null;
        }


        /// <summary>
        /// Looks up the property, picks the raw value, replaces null or empty input with a default,
        /// converts it to the property type and assigns it. An unknown property name is skipped
        /// silently.
        /// </summary>
        public static void SetPropertyValuee(
                                                    object PropertyClass,
                                                    string PropertyName,
                                                    object PropertyValue,
                                                    object defaultValue
                                                    )
        {
            object objValue = null;
            object objx;
            PropertyInfo propInfo = null;
            propInfo = PropertyClass.GetType().GetProperty(PropertyName, bf);
            if (StringHelper.IsNull(propInfo))
                return;
            Type t = propInfo.PropertyType;
            // When a dictionary is passed in, the value is looked up in it under the property's
            // own name; any other object is used as the value itself.
            if (PropertyValue is IDictionary)
                objx = MyControls.StringHelper.GetParamValue(PropertyValue, PropertyName);
            else
                objx = PropertyValue;
            // Null, DBNull and empty values are all replaced, e.g. an empty string for an Int64
            // property becomes the boxed Int32 0 from GetPropertyDefaultValue, which the next step
            // converts to 0L.
            if (objx == DBNull.Value || objx == null || StringHelper.NullOrEmpty(objx))
                objx = GetPropertyDefaultValue(t, defaultValue);
            // The tr-TR culture controls how strings are parsed, so "3,5" becomes 3.5 for a double
            // property because comma is the decimal separator there. Failed conversions throw from
            // Convert.ChangeType and are not caught here.
            objValue = Convert.ChangeType(objx, propInfo.PropertyType, new System.Globalization.CultureInfo("tr-TR"));
            propInfo.SetValue(PropertyClass, objValue, bf, null, null, null);
            t = null;
            objValue = null;
            objx = null;
        }

        /// <summary>
        /// An explicit defaultvalue always wins; otherwise the default is chosen by the TypeCode of
        /// the property type. Types not listed, such as Single, Byte, Char or Object, get null.
        /// </summary>
        public static object GetPropertyDefaultValue(Type ObjPropertyType, object defaultvalue)
        {
            if (defaultvalue != null)
                return defaultvalue;
            switch (Type.GetTypeCode(ObjPropertyType))
            {
                case TypeCode.String:
                    return string.Empty;

                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Double:
                case TypeCode.UInt32:
                case TypeCode.Decimal:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.UInt16:

                    // Every listed numeric type gets a boxed Int32 zero; callers rely on
                    // Convert.ChangeType to widen or convert it to the real property type.
                    return 0;

                case TypeCode.Boolean:
                    return false;
                case TypeCode.DateTime:
                    // GetDbParameter turns DateTime.MinValue into DBNull for date parameters, so
                    // this default is written to the database as null.
                    return DateTime.MinValue;

                default:
                    return null;
            }
        }
    }


    /// <summary>
    /// A key/value entry that also holds a list of child entries in columns; the lookup methods
    /// scan that list in order and return the first match.
    /// </summary>
    public class CustomData
    {
        /// <summary>
        /// Created on first read of columns, so columns never returns null.
        /// </summary>
        private CustomDataList _columns;
        public string gurupID { get; set; }
        public string key
        {
            get;
            set;
        }
        public object value
        {
            get;
            set;
        }
        /// <summary>
        /// Appends a child entry without checking for an existing key, so duplicate keys are
        /// allowed and lookups see only the first.
        /// </summary>
        public void Add(string skey, object objvalue)
        {
            this.columns.Add(skey, objvalue);
        }
        public CustomDataList columns
        {
            get
            {
                if (StringHelper.IsNull(_columns))
                    _columns = new CustomDataList();
                return _columns;
            }
        }

        /// <summary>
        /// Returns null for a null or empty name or when no child key matches; key comparison
        /// follows StringHelper.Equals.
        /// </summary>
        public CustomData GetColumn(string columnname)
        {
            if (StringHelper.NullOrEmpty(columnname))
                return null;
            foreach (CustomData cd in this.columns)
            {
                if (StringHelper.Equals(columnname, cd.key))
                    return cd;
            }
            return null;
        }
        /// <summary>
        /// Returns the first child's value, not this entry's own value property, and null when
        /// there are no children.
        /// </summary>
        public object GetValue()
        {
            if (this.columns.Count > 0)
                return this.columns[0].value;
            return null;
        }

        /// <summary>
        /// Because it uses GetValue(), the text is that of the first column's value.
        /// </summary>
        public override string ToString()
        {
            return StringHelper.ToString(GetValue());
        }


        public object GetValue(string columnname)
        {
            if (StringHelper.NullOrEmpty(columnname))
                return null;
            foreach (CustomData cd in this.columns)
            {
                if (StringHelper.Equals(columnname, cd.key))
                    return cd.value;
            }
            return null;
        }

        /// <summary>
        /// Converts the matched value with Convert.ChangeType to T but still returns object; a null
        /// value with a value-type T makes ChangeType throw InvalidCastException.
        /// </summary>
        public object GetValue<T>(string columnname)
        {
            if (StringHelper.NullOrEmpty(columnname))
                return null;
            foreach (CustomData cd in this.columns)
            {
                if (StringHelper.Equals(columnname, cd.key))
                    return Convert.ChangeType(cd.value, typeof(T));
            }
            return null;
        }


    }


    public class CustomDataList : MyList<CustomData>
    {
        public void Add(string key, object value)
        {
            base.Add(new CustomData() { key = key, value = value });
        }
        /// <summary>
        /// Adds only when both key and value are non-empty and the key is not already present. The
        /// check uses == on strings, which is case-sensitive, e.g. adding ("a", 1) then ("a", 2)
        /// keeps only 1, while "A" would be added.
        /// </summary>
        public void AddIFK(string key, object value)
        {
            if (StringHelper.NullOrEmpty(key))
                return;
            if (StringHelper.NullOrEmpty(value))
                return;
            bool contains = false;
            foreach (CustomData item in this)
            {
                if (item.key == key)
                {
                    contains = true;
                    break;
                }
            }
            if (!contains)
                base.Add(new CustomData() { key = key, value = value });
        }


    }

    public class DbServiceData
    {
        /// <summary>
        /// Each field is read by name from objdata through StringHelper; dataparams goes through
        /// the MyDbParameterCollectionn(object) constructor, which leaves the collection empty
        /// unless the entry is an object array.
        /// </summary>
        public void databind(object objdata)
        {
            actionname = StringHelper.GetStringParamValue(objdata, "actionname");
            typename = StringHelper.GetStringParamValue(objdata, "typename");
            listtypename = StringHelper.GetStringParamValue(objdata, "listtypename");
            commandtext = StringHelper.GetStringParamValue(objdata, "commandtext");
            IsLocal = StringHelper.GetBooleanParamValue(objdata, "IsLocal");
            dataparams = new MyDbParameterCollectionn(StringHelper.GetParamValue(objdata, "dataparams"));

        }
        public bool IsLocal { get; set; }
        public string actionname { get; set; }
        public string typename { get; set; }
        public string listtypename { get; set; }
        public string commandtext { get; set; }
        public MyDbParameterCollectionn dataparams { get; set; }
    }

    /// <summary>
    /// Stores DbType, Direction and SourceVersion as ints; GetDbParameter casts them back to the
    /// System.Data enums when it builds the provider parameter.
    /// </summary>
    [Serializable]
    public class MyDbParameter
    {
        private bool _AutoIncrement;
        private int _DbType;
        private int _Direction;
        private bool _IsNullable;
        private bool _IsPrimary;
        private int _IgnoreParameter;
        private string _ParameterName;
        private int _Size;
        private string _SourceColumn;
        private int _SourceVersion;
        private bool _SourceColumnNullMapping;
        private object _Value;

        /// <summary>
        /// Defaults are nullable, empty names, DbType Object and the Default row version.
        /// </summary>
        public MyDbParameter()
        {
            this._IsNullable = true;
            this._ParameterName = string.Empty;
            this._SourceColumn = string.Empty;

            // New parameters start with IgnoreParameter None, so inserts and updates include them.
            this._IgnoreParameter = DbParameterIgnore.None;
            this._DbType = (int)System.Data.DbType.Object;

            _Direction = (int)System.Data.ParameterDirection.Input;//1
            _SourceVersion = (int)DataRowVersion.Default;
        }
        /// <summary>
        /// Guesses DbType from the runtime type of value: decimal and double both map to Double,
        /// and anything else not listed, such as long or bool, stays Object for GetDbParameter to
        /// resolve.
        /// </summary>
        public MyDbParameter(string parameterName, object value)
            : this()
        {
            if (value is DateTime)
                this.DbType = (int)System.Data.DbType.DateTime;
            else if (value is string)
                this.DbType = (int)System.Data.DbType.String;
            else if (value is int)
                this.DbType = (int)System.Data.DbType.Int32;
            else if ((value is decimal) || (value is double))
                this.DbType = (int)System.Data.DbType.Double;
            else
                this.DbType = (int)System.Data.DbType.Object;
            this.ParameterName = parameterName;
            this.Value = value;
        }


        public MyDbParameter(string parameterName,
                    System.Data.DbType dbtype,
                    object value)
            : this()
        {
            this.ParameterName = parameterName;
            this.DbType = (int)dbtype;
            this.Value = value;
        }
        /// <summary>
        /// This and the following constructors assign the backing fields directly; only the last
        /// one sets IgnoreParameter, the others keep DbParameterIgnore.None.
        /// </summary>
        public MyDbParameter(string parameterName,
                    System.Data.DbType dbtype,
                    object value, bool IsPrimary)
            : this()
        {
            _ParameterName = parameterName;
            _DbType = (int)dbtype;
            _Value = value;
            _IsPrimary = IsPrimary;

        }
        public MyDbParameter(string parameterName,
                    System.Data.DbType dbtype,
                    object value,
                    bool IsPrimary, bool AutoIncrement)
            : this()
        {
            _ParameterName = parameterName;
            _DbType = (int)dbtype;
            _Value = value;
            _IsPrimary = IsPrimary;
            _AutoIncrement = AutoIncrement;

        }

        public MyDbParameter(string parameterName,
                    System.Data.DbType dbtype,
                    object value,
                    bool IsPrimary, bool AutoIncrement, int IgnoreParameter)
            : this()
        {
            _ParameterName = parameterName;
            _DbType = (int)dbtype;
            _Value = value;
            _IsPrimary = IsPrimary;
            _AutoIncrement = AutoIncrement;
            _IgnoreParameter = IgnoreParameter;

        }


        public int DbType
        {
            get
            {
                return this._DbType;
            }
            set
            {
                this._DbType = value;
            }
        }

        public int Direction
        {
            get
            {
                return this._Direction;
            }
            set
            {
                this._Direction = value;
            }
        }
        public int SourceVersion
        {
            get
            {
                return this._SourceVersion;
            }
            set
            {
                this._SourceVersion = value;
            }
        }

        public bool IsNullable
        {
            get
            {
                return this._IsNullable;
            }
            set
            {
                this._IsNullable = value;
            }
        }
        public bool IsPrimary
        {
            get
            {
                return this._IsPrimary;
            }
            set
            {
                this._IsPrimary = value;
            }
        }
        public bool AutoIncrement
        {
            get
            {
                return this._AutoIncrement;
            }
            set
            {
                this._AutoIncrement = value;
            }
        }
        /// <summary>
        /// Holds one of the DbParameterIgnore values and is not used by GetDbParameter.
        /// </summary>
        public int IgnoreParameter
        {
            get
            {
                return this._IgnoreParameter;
            }
            set
            {
                this._IgnoreParameter = value;
            }
        }
        public string ParameterName
        {
            get
            {
                return this._ParameterName;
            }
            set
            {
                this._ParameterName = value;
            }
        }
        public void ResetDbType()
        {

        }
        public int Size
        {
            get
            {
                return this._Size;
            }
            set
            {
                this._Size = value;
            }
        }
        public string SourceColumn
        {
            get
            {
                return this._SourceColumn;
            }
            set
            {
                this._SourceColumn = value;
            }
        }
        public bool SourceColumnNullMapping
        {
            get
            {
                return this._SourceColumnNullMapping;
            }
            set
            {
                this._SourceColumnNullMapping = value;
            }
        }
        public object Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }

        /// <summary>
        /// Virtual so subclasses can change how the provider parameter is built; the base version
        /// delegates to GetDbParameter.
        /// </summary>
        public virtual System.Data.Common.DbParameter GetParameter(System.Data.Common.DbCommand cmd)
        {
            return GetDbParameter(cmd);
        }
        /// <summary>
        /// Creates the parameter through cmd, so its concrete type matches the command's provider,
        /// copies every setting, then adjusts Value according to DbType.
        /// </summary>
        private System.Data.Common.DbParameter GetDbParameter(System.Data.Common.DbCommand cmd)
        {
            System.Data.Common.DbParameter dbParameter = null;

            dbParameter = cmd.CreateParameter();

            dbParameter.DbType = (System.Data.DbType)this.DbType;
            dbParameter.Direction = (System.Data.ParameterDirection)this.Direction;
            dbParameter.ParameterName = this.ParameterName;
            dbParameter.Size = this.Size;
            dbParameter.SourceColumn = this.SourceColumn;
            dbParameter.SourceColumnNullMapping = this.SourceColumnNullMapping;
            dbParameter.SourceVersion = (System.Data.DataRowVersion)this.SourceVersion;

            dbParameter.Value = this.Value;

            // Only Boolean, Date, DateTime, String and Object are adjusted; other types keep Value
            // as is, so a null stays null rather than becoming DBNull.
            switch (dbParameter.DbType)
            {
                case System.Data.DbType.Boolean:
                    // Convert.ToBoolean turns a null value into false.
                    dbParameter.Value = Convert.ToBoolean(this.Value);
                    break;

                case System.Data.DbType.Date:
                case System.Data.DbType.DateTime:


                    if (dbParameter.Value is DateTime?)
                    {
                        if (((DateTime?)dbParameter.Value).HasValue == false)
                        {
                            dbParameter.Value = DBNull.Value;
                            break;

                        }

                    }
                    // Null values, values StringHelper.IsDate rejects and DateTime.MinValue all
                    // become DBNull.
                    if (dbParameter.Value == null || StringHelper.IsDate(dbParameter.Value) == false)
                    {
                        dbParameter.Value = DBNull.Value;
                    }
                    else if (dbParameter.Value.Equals(DateTime.MinValue))
                    {
                        dbParameter.Value = DBNull.Value;
                    }
                    else
                    {
                        if (StringHelper.IsDate(dbParameter.Value))
                        {
                            // Any time on the MinValue date, e.g. MinValue plus a few hours, is
                            // also sent as DBNull.
                            if (Convert.ToDateTime(dbParameter.Value).Date == DateTime.MinValue.Date)
                            {
                                dbParameter.Value = DBNull.Value;
                                break;

                            }

                        }
                        // Valid dates are sent with milliseconds removed by
                        // StringHelper.GetDateTimeWithoutMilliSeconds.
                        dbParameter.Value = StringHelper.GetDateTimeWithoutMilliSeconds(this.Value);
                    }
                    break;
                case System.Data.DbType.String:
                    // Empty text becomes DBNull; other values are converted to string and trimmed,
                    // so "  abc " is sent as "abc".
                    if (StringHelper.NullOrEmpty(dbParameter.Value))
                        dbParameter.Value = DBNull.Value;

                    else
                        dbParameter.Value = StringHelper.Trim(StringHelper.ToString(Value));
                    break;

                case System.Data.DbType.Object:
                    {
                        // Only DbType is changed from the value's runtime type; the value itself
                        // is not converted. A null value becomes DBNull with DbType left as
                        // Object, and types not listed, such as decimal, long or bool, are sent as
                        // String.
                        if (StringHelper.IsNull(dbParameter.Value))
                            dbParameter.Value = DBNull.Value;

                        else if (dbParameter.Value is string)
                            dbParameter.DbType = System.Data.DbType.String;
                        else if (dbParameter.Value is double)
                            dbParameter.DbType = System.Data.DbType.Double;
                        else if (dbParameter.Value is Int32 || dbParameter.Value is int)
                            dbParameter.DbType = System.Data.DbType.Int32;
                        else if (dbParameter.Value is DateTime)
                            dbParameter.DbType = System.Data.DbType.DateTime;
                        else
                            dbParameter.DbType = System.Data.DbType.String;
                        break;
                    }
            }

            return dbParameter;
        }

    }
    [Serializable]
    public class MyDbParameterCollectionn : MyList<MyDbParameter>
    {
        /// <summary>
        /// Holds the parameter most recently created by an Add overload; it is overwritten on each
        /// call.
        /// </summary>
        private MyDbParameter _parameter;
        public MyDbParameterCollectionn()
            : base()
        {

        }

        /// <summary>
        /// Builds one parameter per element when objlist is an object array, reading each setting
        /// by name; IsPrimary, AutoIncrement, IsNullable and IgnoreParameter are not read and keep
        /// the constructor defaults. Any other input leaves the collection empty.
        /// </summary>
        public MyDbParameterCollectionn(object objlist)
            : base()
        {

            if (StringHelper.IsObjectArray(objlist))
            {
                MyDbParameter parameter = null;

                foreach (var obj in StringHelper.ToObjectArray(objlist))
                {

                    parameter = new MyDbParameter();
                    parameter.DbType = StringHelper.GetIntegerParamValue(obj, "DbType");
                    parameter.Direction = StringHelper.GetIntegerParamValue(obj, "Direction");
                    parameter.ParameterName = StringHelper.GetStringParamValue(obj, "ParameterName");
                    parameter.Size = StringHelper.GetIntegerParamValue(obj, "Size");
                    parameter.SourceColumn = StringHelper.GetStringParamValue(obj, "SourceColumn");
                    parameter.SourceColumnNullMapping = StringHelper.GetBooleanParamValue(obj, "SourceColumnNullMapping");
                    parameter.SourceVersion = StringHelper.GetIntegerParamValue(obj, "SourceVersion");
                    parameter.Value = StringHelper.GetParamValue(obj, "Value");
                    this.Add(parameter);
                }
            }
        }
        /// <summary>
        /// Returns the first parameter flagged IsPrimary in list order, or null when none is
        /// flagged.
        /// </summary>
        public MyDbParameter GetDbPrimaryKeyParameter()
        {
            foreach (MyDbParameter par in this)
            {
                if (par.IsPrimary) return par;

            }
            return null;


        }

        /// <summary>
        /// These overloads wrap the matching MyDbParameter constructors and append the result.
        /// </summary>
        public void Add(string ParameterName, DbType DataType, object Value)
        {
            _parameter = new MyDbParameter(ParameterName, DataType, Value);
            this.Add(_parameter);
        }
        public void Add(string ParameterName, DbType DataType, object Value, bool IsPrimary)
        {
            _parameter = new MyDbParameter(ParameterName, DataType, Value, IsPrimary);
            this.Add(_parameter);
        }
        public void Add(string ParameterName, DbType DataType, object Value, bool IsPrimary, bool IsAutoIncrement)
        {
            _parameter = new MyDbParameter(ParameterName, DataType, Value, IsPrimary, IsAutoIncrement);
            this.Add(_parameter);
        }
        public void Add(string ParameterName,
                       DbType DataType,
                       object Value,
                       bool IsPrimary, bool IsAutoIncrement,
                       int IgnoreParameter)
        {
            _parameter = new MyDbParameter(ParameterName, DataType,
                                                Value, IsPrimary, IsAutoIncrement, IgnoreParameter);
            this.Add(_parameter);
        }

    }

    /// <summary>
    /// String constants naming the provider types.
    /// </summary>
    public class ProviderTypeData
    {
        public const string OLEDB = "OLEDB";
        public const string MSSQL = "MSSQL";
        public const string MYSQL = "MYSQL";
    }



}
