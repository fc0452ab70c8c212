/*
 * Class attribute holding a filter expression, stored by DwModelAttributeInfo as FilterExpression.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwFilterAttribute : Attribute
    {
        public DwFilterAttribute(string expression)
        {
            Expression = expression;
        }
        
        public string Expression { get; }
    }
}
