// ReSharper disable once CheckNamespace
namespace DallaVo.Data
{
    /// <summary>
    /// Both flags are fixed by the constructor. DwSortParser writes an ignore-case item back as A
    /// or D and a case-sensitive item as as or ds.
    /// </summary>
    public sealed class DwSortOptions
    {
        #region Constructors

        public DwSortOptions(bool isAscending, bool isIgnoreCase)
        {
            this.IsAscending = isAscending;
            this.IsIgnoreCase = isIgnoreCase;
        }

        #endregion

        #region Properties

        public bool IsAscending { get; }

        public bool IsIgnoreCase { get; }

        #endregion
    }
}
