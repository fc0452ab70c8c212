/*
 * Class attribute tying a model to a named data object and a DwStyle; DwModelAttributeInfo copies
 * both into its own properties.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DataWindowAttribute : Attribute
    {
        public DataWindowAttribute(string dataObjectName, DwStyle processing)
        {
            DataObjectName = dataObjectName;
            Processing = processing;
        }
        
        public string DataObjectName { get; }

        public DwStyle Processing { get; }
    }
}
