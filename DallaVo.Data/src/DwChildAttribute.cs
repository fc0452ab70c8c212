/*
 * Property attribute linking a property to a child model type through a data column and a display
 * column; DwPropertyAttributeInfo copies these and sets ChildDefined.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwChildAttribute : Attribute
    {
        public DwChildAttribute(string dataColumn, string displayColumn, Type modelType)
        {
            DataColumn = dataColumn;
            DisplayColumn = displayColumn;
            ModelType = modelType;
        }
        
        public string DataColumn { get; }
        
        public string DisplayColumn { get; }
        
        /// <summary>
        /// Optional named argument, false unless set; copied into
        /// DwPropertyAttributeInfo.AutoRetrieve.
        /// </summary>
        public bool AutoRetrieve { get; set; }
        
        public Type ModelType { get; }
    }
}
