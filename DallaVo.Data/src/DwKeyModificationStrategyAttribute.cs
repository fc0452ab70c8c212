/*
 * Class attribute selecting an UpdateSqlStrategy; DwModelAttributeInfo copies it into its
 * UpdateSqlStrategy property.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwKeyModificationStrategyAttribute : Attribute
    {
        public DwKeyModificationStrategyAttribute(UpdateSqlStrategy sqlStrategy)
        {
            SqlStrategy = sqlStrategy;
        }
        
        public UpdateSqlStrategy SqlStrategy { get; }
    }
}
