/*
 * An update attribute names the method used for one update action. DwUpdateInfo holds that name
 * and action and collects the method's arguments from DwUpdateParameterAttribute instances passed
 * to AddUpdateArgument. Each argument becomes a DwArgument with name, source, direction and
 * UseOriginal copied, and its expression text is routed to a field chosen by the source.
 */
using System;
using System.Collections.Generic;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DwUpdateAttribute : Attribute
    {
        public DwUpdateAttribute(DwUpdateAction action, string name)
        {
            Action = action;
            Name = name;
        }

        public DwUpdateAction Action { get; }
        
        public string Name { get; }
    }

    internal class DwUpdateInfo
    {
        private readonly List<IDwArgument> _arguments;
        
        public DwUpdateInfo(DwUpdateAttribute dwUpdateAttribute)
        {
            Action = dwUpdateAttribute.Action;
            Name = dwUpdateAttribute.Name;
            _arguments = new List<IDwArgument>();
        }

        public string Name { get; private set; }

        public DwUpdateAction Action { get; private set; }

        public IReadOnlyList<IDwArgument> Arguments => _arguments;

        /// <summary>
        /// Arguments are appended in call order, so their order follows the order in which the
        /// parameter attributes were parsed.
        /// </summary>
        public void AddUpdateArgument(DwUpdateParameterAttribute argument)
        {
            var dwArgument = new DwArgument
            {
                Name = argument.Name,
                Source = argument.Source,
                Direction = argument.Direction,
                UseOriginal = argument.UseOriginal
            };

            // Column puts the text in ColumnName and Compute in ComputeName; Expression writes it
            // into the existing Expression object. Any other source stores no text.
            switch (argument.Source)
            {
                case DwArgumentSource.Column:
                    dwArgument.ColumnName = argument.Expression;
                    break;
                case DwArgumentSource.Compute:
                    dwArgument.ComputeName = argument.Expression;
                    break;
                case DwArgumentSource.Expression:
                    // The text is written only when DwArgument already holds an Expression object;
                    // otherwise it is not stored.
                    if (dwArgument.Expression != null)
                    {
                        dwArgument.Expression.Expression = argument.Expression;
                    }

                    break;
            }
            
            // Added whatever the source, even when no text was stored.
            _arguments.Add(dwArgument);
        }
    }
}
