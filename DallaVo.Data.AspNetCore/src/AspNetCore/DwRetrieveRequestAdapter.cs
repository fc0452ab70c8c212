/*
 * Converts a deserialized retrieve request into a DwRetrieveRequest. Each retrieve entry becomes a
 * DwRetrieveRequestContent whose data object name comes from Properties[2] and whose parameters
 * come from its argument tuples. An entry with a blank Properties[1], or the only entry, becomes
 * the root. Other entries are added to the Childs of whichever root was set before them, and are
 * dropped if no root has been set yet. Parameter values are unwrapped from JSON and converted to
 * the CLR type given by their PB type code.
 */
using System.Collections;
using RalmeLia.Data;
using System.Data;

namespace DallaVo.Data.AspNetCore
{
    internal static class DwRetrieveRequestAdapter
    {
        public static DwRetrieveRequest ToDwRetrieveRequest(this InternalDwRetrieveRequest request)
        {
            // A null Content, or one with null Retrieves, gives a request whose content is null.
            return new DwRetrieveRequest(GetRetrieveInformation(request.Content));
        }

        private static DwRetrieveRequestContent GetRetrieveInformation(DwRetrieveContent content)
        {
            DwRetrieveRequestContent? retrieveContent = null;
            if (content != null && content.Retrieves != null)
            {
                foreach (var retrieve in content.Retrieves)
                {
                    // Properties needs at least three entries and Arguments must be non-null,
                    // since GetParameter enumerates it.
                    var item = new DwRetrieveRequestContent(ToValue<string>(retrieve.Properties[2]), GetParameter(retrieve.Arguments), new List<DwRetrieveRequestContent>());
                    if (string.IsNullOrWhiteSpace(ToValue<string>(retrieve.Properties[1])) || content.Retrieves.Count == 1)
                    {
                        retrieveContent = item;
                    }
                    else
                    {
                        retrieveContent?.Childs.Add(item);
                    }
                }
            }
            return retrieveContent;
        }

        /// <summary>
        /// Each argument is a tuple [category, name, PB type code, value]. The category Array makes
        /// ToCSharpType return the array type, for example an array of the element type rather than
        /// the element type itself.
        /// </summary>
        private static List<DwParameter> GetParameter(IList<IList<object>> arguments)
        {
            var parameters = new List<DwParameter>();
            foreach (IList<object> argument in arguments)
            {
                var category = ValueConvert.Convert<ParameterCategory>(ToValue<object>(argument[0]));
                var pbType = ValueConvert.Convert<PBType>(ToValue<object>(argument[2]));
                var parameterValue = ToValue<object>(argument[3]);
                var type = TypeUtil.ToCSharpType(pbType, category == ParameterCategory.Array);
                var value = ParameterConvert(type, parameterValue);
                var parameter = new DwParameter(ToValue<string>(argument[1]), type, value, ParameterDirection.Input);
                parameters.Add(parameter);
            }
            return parameters;
        }

        private static object ParameterConvert(Type type, object value)
        {
            // Collections, such as the List<object> that JsonValueUtil.ToValue builds from a JSON
            // array, are passed through unconverted; scalars are converted to the target type.
            if(value is ICollection)
            {
                return value;
            }
            else
            {
                return ValueConvert.Convert(value, type);
            }
        }

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException when the unwrapped value is not
        /// a T, for example a long where a string is expected; JSON null becomes null.
        /// </summary>
        private static T ToValue<T>(object jsonValue)
        {
            return (T)JsonValueUtil.ToValue(jsonValue);
        }
    }
}
