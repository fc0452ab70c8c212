/*
 * Class attribute carrying a sort expression; DwModelAttributeInfo stores it as SortExpression.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwSortAttribute : Attribute
    {
        public DwSortAttribute(string expression)
        {
            Expression = expression;
        }
        
        public string Expression { get; }
    }
}
