namespace RalmeLia.Data;

/// <summary>
/// The builder a DataContext hands to OnModelCreating; one instance serves every context.
/// </summary>
public class ModelBuilder
{
    private static readonly ModelBuilder _modelBuilder = new();

    internal static ModelBuilder GetModelBuilder()
    {
        return _modelBuilder;
    }
}
