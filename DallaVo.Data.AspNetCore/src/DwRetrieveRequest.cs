/*
 * Retrieve request types. A request wraps root content and exposes its DataObject. Each content
 * holds a data object name, its parameters and child contents. Each parameter carries a name, CLR
 * type, value and direction.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DallaVo.Data
{
    public class DwRetrieveRequest : IDwRequest
    {
        public DwRetrieveRequest(DwRetrieveRequestContent content)
        {
            Content = content;
        }

        /// <summary>
        /// Reads through Content, so Content must be non-null when this is accessed.
        /// </summary>
        public string DataObject => Content.DataObject;
        public RequestType RequestType => RequestType.Retrieve;

        public DwRetrieveRequestContent Content { get; }
    }

    public class DwRetrieveRequestContent
    {
        public DwRetrieveRequestContent(string dataObject, IList<DwParameter> parameters, IList<DwRetrieveRequestContent> subItems)
        {
            DataObject = dataObject;
            // The child list is stored as given, so the retrieve adapter can add entries to it
            // after construction.
            Childs = subItems;
            Parameters = parameters;
        }

        public string DataObject { get; }
        public IList<DwParameter> Parameters { get;  }
        public IList<DwRetrieveRequestContent> Childs { get; }
    }

    public class DwParameter
    {
        public DwParameter(string name, Type type, object? value, ParameterDirection direction)
        {
            Name = name;
            Type = type;
            Value = value;
            Direction = direction;
        }

        public Type Type { get; }
        public string Name { get; }
        public object? Value { get; }
        public ParameterDirection Direction { get; }
    }
}
