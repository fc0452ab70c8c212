/*
 * Property attribute linking a property to a report model type with optional parameter values;
 * DwPropertyAttributeInfo marks such properties as reports and not mapped. DwReportInfo is an
 * immutable copy of the two values.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwReportAttribute : Attribute
    {
        public DwReportAttribute(Type modelType)
        {
            ModelType = modelType;
        }
        
        public Type ModelType { get; }

        public string ParamValues { get; set; }
    }

    internal class DwReportInfo
    {
        public DwReportInfo(DwReportAttribute report)
        {
            Type = report.ModelType;
            ParamValues = report.ParamValues;
        }
        
        public Type Type { get; }
        
        public string ParamValues { get; }
    }
}
