/*
 * Base result that can carry an original result and serializes through a view that adds its
 * Content. Log info comes from the original result when one is held, and otherwise from the base.
 */
using PowerServer.Core;
using System.Text.Json.Serialization;

internal sealed partial class WrappedResult : BaseResult
{
    protected override ResultEnvelope CreatePayload() => new WrappedResultContentView(this);

    private IBaseResult? _originalResult;

    #region [ Ctors ]

    public WrappedResult(bool isSuccess, int sqlDBCode, string sqlErrText)
        : base(isSuccess, sqlDBCode, sqlErrText)
    {
    }

    #endregion

    #region [ Override Log Members ]

    public override string GetLogInfo()
    {
        if (_originalResult != null)
        {
            return _originalResult.GetLogInfo();
        }

        return base.GetLogInfo();
    }

    #endregion

    /// <summary>
    /// A non-serializable property to retrieve the original result
    /// </summary>
    [JsonIgnore]
    private IBaseResult? OriginalResult
    {
        // Kept out of JSON; the payload comes from the content view, which copies only Content.
        get => _originalResult;
        set => _originalResult = value;
    }

    private sealed class WrappedResultContentView : ResultEnvelope
    {
        private readonly object? _content;

        public WrappedResultContentView(WrappedResult result)
            : base(result)
        {
            // Content is read once here, so changes made after the view is built are not
            // reflected.
            _content = result.Content;
        }

        [JsonPropertyOrder(20)]
        public object? Content => _content;
    }
}
