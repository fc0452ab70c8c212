/*
 * Analyzed SELECT: a union flag, otherwise the select clause, which stays null for unions.
 */
namespace DallaVo.Data
{
    internal class SqlSelect : ISqlSelect
    {
        public ISelectClause SelectClause { get; set; }

        public bool HasUnion { get; set; }
    }
}
