/*
 * Base select clause whose default constructor names it PBSELECT; ClauseType is virtual for
 * subclasses.
 */
namespace DallaVo.Data;

internal class PbSelectClause
{
    public PbSelectClause()
        : this("PBSELECT")
    {
    }

    protected PbSelectClause(string name)
    {
        Name = name;
    }

    public string Name { get; set; }

    public virtual PbSelectClauseType ClauseType => PbSelectClauseType.PBSELECT;
}
