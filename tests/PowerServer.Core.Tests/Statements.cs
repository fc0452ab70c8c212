namespace PowerServer.Core.Tests;

/// <summary>
/// An application's embedded SQL, found by the request's model name and SQL id.
/// </summary>
public static class P005Statements
{
    public static readonly string InsertFish = "INSERT INTO p005_fish (name) VALUES (:name)";

    public static readonly string SelectFish = "SELECT id, name FROM p005_fish WHERE name = :name";
}
