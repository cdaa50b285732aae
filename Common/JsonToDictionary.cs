using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Common
{
    /// <summary>
    /// JSON through JavaScriptSerializer: objects become Dictionary&lt;string, object&gt;,
    /// arrays ArrayList.
    /// </summary>
    public static class JsonToDictionary
    {
        private static JavaScriptSerializer Serializer()
        {
            // MaxJsonLength is raised because the serializer's default limit makes large documents
            // throw.
            return new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
        }

        public static T JSONToObject<T>(string json)
        {
            return Serializer().Deserialize<T>(json);
        }

        public static string ObjectToJSON(object obj)
        {
            return Serializer().Serialize(obj);
        }

        public static Dictionary<string, object> ToDictionary(string json)
        {
            return JSONToObject<Dictionary<string, object>>(json);
        }

        /// <summary>
        /// Gives the same result as ToDictionary; both deserialize into Dictionary&lt;string,
        /// object&gt;.
        /// </summary>
        public static Dictionary<string, object> ToDictionaryForJavaScriptSerializer(string json)
        {
            return JSONToObject<Dictionary<string, object>>(json);
        }
    }
}
