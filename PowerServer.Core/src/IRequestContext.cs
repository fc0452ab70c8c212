/// <summary>
/// Resolves a SQL statement by model name and SQL id; ServerTypeResolver implements it.
/// </summary>
internal interface IRequestContext
{
    string Resolve(string moduleOrDataModelName, string sqlId);
}
