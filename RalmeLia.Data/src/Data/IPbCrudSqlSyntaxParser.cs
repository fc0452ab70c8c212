/*
 * Parses SQL text and its arguments into PbCrudSqlInfo. Longer overloads add switches to disable
 * binding and to use parameter names. A separate form takes ADO parameter objects plus a switch
 * for using IS when a value is null.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal interface IPbCrudSqlSyntaxParser
    {
        PbCrudSqlInfo Parse(string sqlText, object[] parameters);

        PbCrudSqlInfo Parse(string sqlText, object[] parameters, bool disableBind);

        PbCrudSqlInfo Parse(string sqlText, object[] parameters, bool disableBind, bool useParameterName);

        PbCrudSqlInfo Parse(string sqlText, IEnumerable<IAdoDbParameter> adoDbParameters, bool useIsOperatorWhenNullValue);
    }
}
