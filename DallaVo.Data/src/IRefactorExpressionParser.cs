/*
 * Holds the keyword set used with PBSELECT text, a refactoring parser contract, and the And/Or
 * logic marker for where items. The parser accepts either a plain expression string or a
 * RefactorParserOptions object.
 */
using System.Diagnostics;
using Trace = System.Diagnostics.Trace;

namespace DallaVo.Data
{
    /// <summary>
    /// Keyword values are explicit, so each name keeps its number, with UNKNOW as 0.
    /// </summary>
    internal enum PbSelectKeywords
	{
		UNKNOW = 0,
		EXECUTE = 1,
		PBSELECT = 2,
		DISTINCT = 3,
		VERSION = 4,
		TABLE = 5,
		ALIAS = 6,
		ALL = 7,
		UNION = 8,
		NAME = 9,
		COLUMN = 10,
		COMPUTE = 11,
		WHERE = 12,
		ORDER = 13,
		EXP1 = 14,
		OP = 15,
		EXP2 = 16,
		ASC = 17,
		GROUP = 18,
		ARG = 19,
		TYPE = 20,
		HAVING = 21,
		LOGIC = 22,
		JOIN = 23,
		LEFT = 24,
		RIGHT = 25,
		NEST = 26,
		OUTER = 27
    }

    interface IRefactorExpressionParser
	{

        RefactorResult Parse(string expression);
        RefactorResult Parse(RefactorParserOptions options);
    }
	
    /// <summary>
    /// Nothing is 0, so a default value of this enum means no joining logic.
    /// </summary>
    enum PbSelectWhereLogic
	{
        Nothing = 0,
        And = 1,
        Or = 2
	}
}
