/*
 * Carries request and response values between a service call and its caller, built from a loosely
 * typed parameter object. The second constructor copies named keys into fields by way of
 * StringHelper and SerializeManager. The abstract resolver declares a two-way mapping between
 * string ids and types.
 */
using System;

namespace MyControls
{
    /// <summary>
    /// Subclasses must supply both directions of the mapping.
    /// </summary>
    public abstract class JavaScriptTypeResolver
    {
        public abstract Type ResolveType(string id);
        public abstract string ResolveTypeId(Type type);
    }

    [Serializable]
    public class JsonResponseData
    {
        public string userName = "";
        public string password = "";
        public string userCurrency = "";
        public string userLanguage = "";
        public JsonResponseData()
        {

        }

        /// <summary>
        /// If serviceparams fails the NotNull check, no keys are read, and the four string fields
        /// stay empty.
        /// </summary>
        public JsonResponseData(object serviceparams)
        {
            if (StringHelper.NotNull(serviceparams))
            {
                userName = StringHelper.GetStringParamValue(serviceparams, "userName");
                password = StringHelper.GetStringParamValue(serviceparams, "password");
                userCurrency = StringHelper.GetStringParamValue(serviceparams, "userCurrency");
                userLanguage = StringHelper.GetStringParamValue(serviceparams, "userLanguage");
                // When an "objData" key exists it wins, and "data" is then never read.
                if (SerializeManager.ParamKeyExist(serviceparams, "objData"))
                {
                    data = StringHelper.GetParamValue(serviceparams, "objData");
                }
                else
                {
                    data = StringHelper.GetParamValue(serviceparams, "data");

                }
                serialize = StringHelper.GetBooleanParamValue(serviceparams, "serialize");
                IsAdmin = StringHelper.GetBooleanParamValue(serviceparams, "IsAdmin");
                IsServicePage = StringHelper.GetBooleanParamValue(serviceparams, "IsServicePage");
                virtualPath = StringHelper.GetStringParamValue(serviceparams, "virtualPath");
                extra = StringHelper.GetStringParamValue(serviceparams, "extra");
            }

        }

        public bool success { get; set; }
        public bool serialize { get; set; }

        public string navigateUrl { get; set; }
        public string message { get; set; }
        public string email;
        public string extra;
        public string virtualPath;
        public string fullName;
        public bool IsAdmin;
        public bool IsServicePage;
        public object data { get; set; }
        /// <summary>
        /// Computed from data on each get rather than stored, so it always follows the current data
        /// value.
        /// </summary>
        public string objDataString
        {
            get
            {
                return StringHelper.ToString(data);
            }
        }
    }
}
