/*
 * Marks a property as a computed expression; being a NotMappedAttribute keeps it out of column
 * mapping.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwComputeAttribute : NotMappedAttribute
    {
        public DwComputeAttribute(string expression)
        {
            Expression = expression;
        }
        
        public string Expression { get; }
    }
}
