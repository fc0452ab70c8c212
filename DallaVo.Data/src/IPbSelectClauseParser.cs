/*
 * Declares parsing of one clause from a stream of SQL tokens into a PbSelectClause.
 */
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Each clause kind is given an explicit number, from PBSELECT as 0 to UNION as 12.
    /// </summary>
    enum PbSelectClauseType
    {
        PBSELECT = 0,
        VERSION = 1,
        DISTINCT = 2,
        TABLE = 3,
        JOIN = 4,
        COLUMN = 5,
        COMPUTE = 6,
        WHERE = 7,
        ORDER = 8,
        GROUP = 9,
        HAVING = 10,
        ARG = 11,
        UNION = 12
    }

    interface IPbSelectClauseParser
    {
        PbSelectClause Parse(IEnumerator<SqlToken> tokenizer);
    }
}
