using RalmeLia.Commons;

namespace RalmeLia.Data;

/// <summary>
/// 模型更新异常
/// </summary>
internal class ModelUpdateException : Exception
{
    /// <summary>
    /// 初始化<see cref="ModelUpdateException"/>的新实例
    /// </summary>
    /// <param name="message">异常消息信息</param>
    /// <param name="innerException">导致当前异常的异常。</param>
    public ModelUpdateException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// 初始化<see cref="ModelUpdateException"/>的新实例
    /// </summary>
    /// <param name="message">异常消息信息</param>
    /// <param name="innerException">导致当前异常的异常。</param>
    /// <param name="modelUpdateInfo">模型更新的信息</param>
    public ModelUpdateException(string message, Exception innerException, ModelUpdateInfo modelUpdateInfo) :base(message, innerException)
    {
        // The single update info is wrapped in a one-element list so callers always read
        // ModelsToUpdate as a list. UpdateFailedModels stays null here.
        IList<ModelUpdateInfo> models = new List<ModelUpdateInfo> {modelUpdateInfo};
        ModelsToUpdate = (IReadOnlyList<ModelUpdateInfo>)models;
    }

    /// <summary>
    /// 初始化<see cref="ModelUpdateException"/>的新实例
    /// </summary>
    /// <param name="message">异常消息信息</param>
    /// <param name="innerException">导致当前异常的异常。</param>
    /// <param name="modelUpdateInfos">模型更新的信息</param>
    public ModelUpdateException(string message, Exception innerException, IReadOnlyList<ModelUpdateInfo> modelUpdateInfos) : base(message, innerException)
    {
        Check.NotEmpty(modelUpdateInfos, nameof(modelUpdateInfos));
        ModelsToUpdate = modelUpdateInfos;
    }

    /// <summary>
    /// 初始化<see cref="ModelUpdateException"/>的新实例
    /// </summary>
    /// <param name="message">异常消息信息</param>
    /// <param name="innerException">导致当前异常的异常。</param>
    /// <param name="modelUpdateInfos">模型更新的信息</param>
    public ModelUpdateException(string message, Exception innerException, object modelUpdateInfos) : base(message, innerException)
    {
        // This overload fills only UpdateFailedModels and leaves ModelsToUpdate null. The first
        // constructor sets neither property, so callers must check both for null.
        UpdateFailedModels = new List<object> {modelUpdateInfos};
    }

    /// <summary>
    /// Set only by the constructors that take ModelUpdateInfo, and null otherwise.
    /// </summary>
    public IReadOnlyList<ModelUpdateInfo> ModelsToUpdate { get; }

    /// <summary>
    /// 更新实体的集合
    /// </summary>
    public IReadOnlyList<object> UpdateFailedModels { get; }
}
