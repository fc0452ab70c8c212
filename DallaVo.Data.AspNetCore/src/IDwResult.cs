namespace DallaVo.Data
{
    /// <summary>
    /// The result of one DataWindow request; HasError tells whether the database reported an error.
    /// </summary>
    public interface IDwResult
    {
        bool HasError { get; }
    }
}
