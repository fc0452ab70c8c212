/*
 * Implements IContentResult as a plain holder for one settable result-set object.
 */
using PowerServer.Core;

internal sealed class ContentResultHolder : IContentResult
{
  public IContentResultSet ResultSets { get; set; }
}
