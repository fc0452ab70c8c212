using System.Reflection;
using System.Resources;

namespace RalmeLia.Data.Informix
{
    public static class InformixStrings
    {
        /// <summary>
        /// Messages are read from a resource named "SqlServerStrings" in this assembly.
        /// </summary>
        private static readonly System.Resources.ResourceManager _resourceManager
            = new System.Resources.ResourceManager("RalmeLia.Data.Properties.SqlServerStrings", typeof(InformixStrings).GetTypeInfo().Assembly);

        /// <summary>
        ///     The message for a data type that cannot be used without qualification.
        /// </summary>
        /// <param name="dataType"> The data type. </param>
        /// <returns> The requested string. </returns>
        public static string UnqualifiedDataType(object dataType)
        {
            // The placeholder {dataType} in the resource text is rewritten to {0} before
            // formatting.
            return string.Format(GetString("UnqualifiedDataType", nameof(dataType)), dataType);
        }

        private static string GetString(string name, params string[] formatterNames)
        {
            // When the resource is missing, value is null and the Replace below throws
            // NullReferenceException.
            var value = _resourceManager.GetString(name);
            for (var i = 0; i < formatterNames.Length; i++)
            {
                // The i-th name becomes positional index i, e.g. "{dataType}" → "{0}", so
                // string.Format can fill it.
                value = value.Replace("{" + formatterNames[i] + "}", "{" + i + "}");
            }

            return value;
        }
    }
}
