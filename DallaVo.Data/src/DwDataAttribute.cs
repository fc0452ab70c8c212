/*
 * Class attribute naming a data provider type; DwModelAttributeInfo records it and sets
 * IsDataDefinied.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwDataAttribute : Attribute
    {
        public DwDataAttribute(Type dataProviderType)
        {
            DataProviderType = dataProviderType;
        }
        
        public Type DataProviderType { get; }
    }
}
