/// <summary>
/// Column types whose length has a special meaning.
/// </summary>
internal enum ColumnDataType
{
    VarcharMax,
    NVarcharMax
}
