namespace PowerScript.Bridge;

/// <summary>
/// Both the enumerator and the enumerable of the tokens of a DataWindow syntax text.
/// </summary>
internal interface IDwTokenizer : IEnumerator<DwToken>, IEnumerable<DwToken>
{
}
