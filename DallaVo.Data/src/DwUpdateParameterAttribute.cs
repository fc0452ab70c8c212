/*
 * Repeatable class attribute describing one argument of the update method for an action: its
 * source, its name, expression text read according to the source, whether to use the original
 * value, and its ADO.NET direction. DwModelAttributeInfo attaches it to the DwUpdateInfo
 * registered for the same action.
 */
using System;
using System.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DwUpdateParameterAttribute : Attribute
    {
        public DwUpdateParameterAttribute(DwUpdateAction action, DwArgumentSource source, string name, string expression)
        {
            Action = action;
            Source = source;
            Name = name;
            Expression = expression;
        }

        public DwUpdateAction Action { get; }
        
        public DwArgumentSource Source { get; }
        
        public string Name { get; }
        
        public string Expression { get; }
        
        /// <summary>
        /// Copied into DwArgument.UseOriginal; false unless set.
        /// </summary>
        public bool UseOriginal { get; set; }

        public ParameterDirection Direction { get; set; }
    }
}
