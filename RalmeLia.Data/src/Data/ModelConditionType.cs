/*
 * Lists condition kinds: the first, AND and OR forms for both WHERE and HAVING.
 */
namespace RalmeLia.Data
{
    public enum ModelConditionType
    {
        Where,
        AndWhere,
        OrWhere,
        Having,
        AndHaving,
        OrHaving
    }
}
