#pragma warning disable CS1591 

namespace PowerServer.Tools.Sdk
{ 
    /// <summary>
    /// 接口操作结果
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// Defaults to true with an empty message, so a result reports success until SetError marks
        /// it failed.
        /// </summary>
        public bool Succeeded { get; set; } = true;

        public string ErrorMessage { get; set; } = string.Empty;
    }

    /// <summary>
    /// 接口操作结果类
    /// </summary>
    public class OperationResult<TData> : OperationResult
    { 

        /// <summary>
        /// The constructor leaves Succeeded at its default, so a freshly built result is already
        /// successful.
        /// </summary>
        public OperationResult(TData data)
        {
            Data = data;
        }

        public TData Data { get; set; }

        /// <summary>
        /// 设置操作成功
        /// </summary>
        public void SetSucceed(TData data)
        {
            Succeeded = true;
            Data = data;
        }
         

        /// <summary>
        /// 设置操作失败
        /// </summary>
        public void SetError(OperationResult result)
        {
            Succeeded = false;
            // Only the message is copied from the given result; Data keeps whatever value it
            // already held.
            ErrorMessage = result.ErrorMessage;
        }  
    }
  
}
