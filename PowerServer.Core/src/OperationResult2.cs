/// <summary>
/// Carries a success flag that starts false, plus an error code and message.
/// </summary>
internal sealed class OperationResult2
{
  /// <summary>
  /// 是否運行成功
  /// </summary>
  public bool IsSuccess { get; set; } = false;

  public int ErrorCode { get; set; } = 0;

  public string ErrorMessage { get; set; }
}
