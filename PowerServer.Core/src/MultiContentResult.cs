/*
 * Holds a return value, output parameters and result sets as strings, each serialized through
 * RawStringJsonConverter, with output parameters written under the JSON name outparams.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class MultiContentResult : IMultiContentResult
{
  /// <summary>
  /// ReturnValue starts as null, while OutputData and ResultSets start as "{}" until they are set.
  /// </summary>
  private string value;
  private string outputData = "{}";
  private string resultSets = "{}";

  [JsonConverter(typeof(RawStringJsonConverter))]
  public string ReturnValue
  {
    get => value;
    set => this.value = value;
  }

  [JsonPropertyName("outparams")]
  [JsonConverter(typeof(RawStringJsonConverter))]
  public string OutputData
  {
    get => outputData;
    set => this.outputData = value;
  }

  [JsonConverter(typeof(RawStringJsonConverter))]
  public string ResultSets
  {
    get => resultSets;
    set => this.resultSets = value;
  }
}
