namespace PowerServer.NetBuild.Cli;

class TargetFrameworkInfo
{
    public string Name { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;
}

/// <summary>
/// The ProjectProperty command's JSON result.
/// </summary>
class ProjectPropertyInfo
{
    public bool IsSuccess { get; set; }

    public string ErrorMessage { get; set; } = string.Empty;

    public TargetFrameworkInfo? TargetFramework { get; set; }

    public bool SupportSwithchTargetFramework { get; set; }
}

/// <summary>
/// The SupportFrameworks command's JSON result.
/// </summary>
class SupportFrameworksInfo
{
    public bool IsSuccess { get; set; }

    public IList<TargetFrameworkInfo> SupportTargetFrameworks { get; set; } = new List<TargetFrameworkInfo>();
}
