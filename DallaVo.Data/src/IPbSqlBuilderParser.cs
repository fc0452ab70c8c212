/*
 * Declares parsing of SQL text and PbSelectArgument values into an ISqlBuilder.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    interface IPbSqlBuilderParser
    {
        ISqlBuilder Parse(String sqlText, params PbSelectArgument[] arguments);
    }
}
