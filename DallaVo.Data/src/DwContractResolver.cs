/*
 * Customizes Newtonsoft.Json property contracts so that members marked with DwTableBlobAttribute
 * or DwInkPictureAttribute are serialized through their own converters. Such members are
 * serialized even when the default resolver would ignore them. Blob properties also read through a
 * nested value provider that turns null into an empty byte array, so the blob converter gets bytes
 * instead of null.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Reflection;

namespace DallaVo.Data
{
    internal class DwContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            var dwTableBlobAttribute = member.GetCustomAttribute<DwTableBlobAttribute>();
            if (dwTableBlobAttribute != null)
            {
                // Overrides any ignore decision made by the base resolver, so the attributed
                // member is always serialized.
                property.Ignored = false;
                if (member is PropertyInfo propertyInfo)
                {
                    // Only properties get the null-substituting provider; a field with the blob
                    // attribute keeps the default provider.
                    property.ValueProvider = new NullValueProvider(propertyInfo);
                }

                property.Converter = new DwTableBlobJsonConvert();
            }
            else
            {
                // Checked only when the blob attribute is absent, so a member carrying both
                // attributes is treated as a blob.
                var dwInkPictureAttribute = member.GetCustomAttribute<DwInkPictureAttribute>();
                if (dwInkPictureAttribute != null)
                {
                    property.Ignored = false;
                    property.Converter = new DwInkPictureJsonConvert();
                }
            }

            return property;
        }

        class NullValueProvider : IValueProvider
        {
            private readonly PropertyInfo _propertyInfo;

            public NullValueProvider(PropertyInfo propertyInfo)
            {
                _propertyInfo = propertyInfo;
            }

            public object GetValue(object target)
            {
                var result = _propertyInfo.GetValue(target);
                // A null value is written as an empty byte array.
                if (result == null)
                {
                    result = Array.Empty<byte>();
                }

                return result;
            }

            /// <summary>
            /// Writes the value through unchanged, so a null from JSON stays null.
            /// </summary>
            public void SetValue(object target, object value)
            {
                _propertyInfo.SetValue(target, value);
            }
        }
    }
}
