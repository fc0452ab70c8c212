namespace PowerServer.Api.Tests;

/// <summary>
/// The application's embedded SQL, found by the request's module name and SQL id.
/// </summary>
public static class SrvFish
{
    public static readonly string Insert = "INSERT INTO srv_fish (id, name) VALUES (:id, :name)";
    public static readonly string Update = "UPDATE srv_fish SET name = :name WHERE id = :id";
    public static readonly string Delete = "DELETE FROM srv_fish WHERE id = :id";
    public static readonly string Select = "SELECT id, name FROM srv_fish WHERE id >= :id ORDER BY id";
    public static readonly string SelectOne = "SELECT name FROM srv_fish WHERE id = :id";
    public static readonly string SelectBlob = "SELECT photo FROM srv_fish WHERE id = :id";
    public static readonly string Cursor = "SELECT id, name FROM srv_fish WHERE id >= :id ORDER BY id";
    public static readonly string Rename = "srv_rename";
    public static readonly string List = "srv_list";
    public static readonly string Bad = "SELEC name FROM srv_fish";
}
