/*
 * Reports project information as JSON on standard output. It can report the target framework of
 * the server API project file and whether that framework may be switched, or the fixed list of
 * supported frameworks. Each public method writes one serialized result and returns its success
 * flag. The project file is read as XML, and element and attribute names are matched without
 * regard to case.
 */
using PowerServer.Tools.Sdk;

using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace PowerServer.NetBuild.Cli;

[Injection(typeof(IProjectService))]
partial class ProjectService : IProjectService
{
    /// <summary>
    /// 获取服务端API项目信息
    /// </summary>
    public Task<bool> GetProjectPropertyAsync(ProjectOptions options, CancellationToken cancellationToken)
    {
        ProjectPropertyInfo result = new ProjectPropertyInfo() { IsSuccess = true };

        var fileName = options.GetServerAPIsProjectFileName();
        if (File.Exists(fileName)) {
            result.TargetFramework = GetTargetFramework(fileName);
            result.SupportSwithchTargetFramework = GetSupportSwitchTargetFramework(fileName);
        } else {
            result.ErrorMessage = string.Format(Lang.PROJECTFILENOTFOUND_EXCEPTION, fileName);
        }

        Console.WriteLine(JsonSerializer.Serialize(result));

        return Task.FromResult(result.IsSuccess);
    }

    /// <summary>
    /// 支持的运行环境
    /// </summary>
    public Task<bool> GetSupportFrameworksAsync(ProjectOptions options, CancellationToken cancellationToken)
    {
        var result = new SupportFrameworksInfo() { SupportTargetFrameworks = _supportTargetFramework, IsSuccess = true };

        Console.WriteLine(JsonSerializer.Serialize(result));

        return Task.FromResult(result.IsSuccess);
    }
}

/// <summary>
/// 获取项目信息
/// </summary>
partial class ProjectService
{
    /// <summary>
    /// These are the known frameworks. A project value not listed here is returned as is, with its
    /// own text as the display name.
    /// </summary>
    private readonly IList<TargetFrameworkInfo> _supportTargetFramework = new List<TargetFrameworkInfo>()
    {
        new TargetFrameworkInfo(){ Name="net6.0", DisplayName=".NET 6.0"},
        new TargetFrameworkInfo(){ Name="net5.0", DisplayName=".NET 5.0"},
        new TargetFrameworkInfo(){ Name="netcoreapp3.1", DisplayName=".Net Core 3.1"}
    };

    /// <summary>
    /// 获取目标框架
    /// </summary>
    TargetFrameworkInfo GetTargetFramework(string fileName)
    {
        var targetFrameworkVersion = string.Empty;

        // Takes the first TargetFramework element anywhere in the document. If there is none, the
        // empty string is looked up instead.
        var item = XDocument.Load(fileName).Descendants().FirstOrDefault(m => "TargetFramework".Equals(m.Name.LocalName, StringComparison.OrdinalIgnoreCase));
        if (item != null) {
            targetFrameworkVersion = item.Value.Trim();
        }

        var t = _supportTargetFramework.FirstOrDefault(m => m.Name.Equals(targetFrameworkVersion, StringComparison.OrdinalIgnoreCase));
        if (t == null) {
            t = new TargetFrameworkInfo() { Name = targetFrameworkVersion, DisplayName = targetFrameworkVersion };
        }
        return t;
    }

    /// <summary>
    /// 是否支持切换运行时环境
    /// </summary>
    bool GetSupportSwitchTargetFramework(string fileName)
    {
        // Keeps only the leading digits of the PowerServer.Api version. For example, "1.2.0" gives
        // 1, which is below 2, so switching is not supported, while "2.0.1" gives 2 and returns
        // true.
        var version = string.Concat(GetPowerServerVersion(fileName).TakeWhile(m => char.IsDigit(m)));
        // An empty or unparsable prefix, such as when no package reference is found, falls through
        // to true.
        if (int.TryParse(version, out int v) && v < 2) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取PowerServer版本
    /// </summary>
    string GetPowerServerVersion(string fileName)
    {
        // Matches the first PackageReference that has any attribute whose trimmed value is
        // PowerServer.Api, whatever that attribute's name.
        var nodeElement = XDocument.Load(fileName).Descendants()
            .FirstOrDefault(m => "PackageReference".Equals(m.Name.LocalName, StringComparison.OrdinalIgnoreCase)
                              && m.Attributes().Any(a => "PowerServer.Api".Equals(a.Value?.Trim(), StringComparison.OrdinalIgnoreCase)));
        if (nodeElement != null) {
            var versionAttr = nodeElement.Attributes().FirstOrDefault(m => "Version".Equals(m.Name.LocalName, StringComparison.OrdinalIgnoreCase));
            if (versionAttr != null && !string.IsNullOrWhiteSpace(versionAttr.Value)) {
                return versionAttr.Value.Trim();
            }
        }

        return string.Empty;
    }
}
