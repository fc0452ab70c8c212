/*
 * Declares parsing of a whole PBSELECT text into a PbSelectStatement.
 */
using System;

namespace DallaVo.Data
{
    interface IPbSelectStatementParser
    {
        PbSelectStatement Parse(String pbSelectText);
    }
}
