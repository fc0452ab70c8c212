using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Writes a server solution into SolutionDirectory: SolutionName.sln with the ServerAPIs project,
/// made from the server's own start files (ServerAPIs, copied beside this tool as
/// Templates/ServerAPIs), the AppModels project that ESqlExport and DWExport write their classes
/// into, and the UserExtensions project that holds the AppConfig and Authentication settings
/// UpdateProjectConfig writes, which the build copies beside the server. The projects reference
/// this repository's parts by their full path and take its build settings.
/// </summary>
[Injection(typeof(IGenerateSolutionService))]
class GenerateSolutionService : IGenerateSolutionService
{
    private const string TEMPLATE_DIRECTORY = "Templates/ServerAPIs";

    private const string SERVERAPIS_TEMPLATE_SOURCE = "ServerAPIs";

    /// <summary>
    /// The template's settings folders that belong to UserExtensions.
    /// </summary>
    private static readonly string[] _userExtensionsFolders = { "AppConfig", "Authentication" };

    private readonly ILogger _logger;

    public GenerateSolutionService(ILogger<GenerateSolutionService> logger)
    {
        _logger = logger;
    }

    public Task<bool> GenerateAsync(GenerateSolutionOptions options, CancellationToken cancellationToken)
    {
        // The repository path comes from assembly metadata set when this tool was built. First
        // throws if no RepositoryDirectory entry exists, and every absolute reference written
        // below is built from this path.
        var repository = typeof(GenerateSolutionService).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(m => m.Key == "RepositoryDirectory").Value!;
        // Generated projects target the same framework as this tool. Only Major and Minor are
        // kept, which gives the netX.Y form used in the TargetFramework elements.
        var framework = new FrameworkName(typeof(GenerateSolutionService).Assembly.GetCustomAttribute<TargetFrameworkAttribute>()!.FrameworkName).Version;
        var targetFramework = $"net{framework.Major}.{framework.Minor}";

        Directory.CreateDirectory(options.SolutionDirectory);
        var template = Path.Combine(AppContext.BaseDirectory, TEMPLATE_DIRECTORY);
        var serverAPIs = options.GetServerAPIsProjectDirectory();
        var userExtensions = options.GetUserExtensionsProjectDirectory();
        // Existing files are overwritten, so a rerun restores the template files. Files already in
        // the target folders that the template lacks are left in place.
        foreach (var file in Directory.GetFiles(template, "*", SearchOption.AllDirectories)) {
            var relative = Path.GetRelativePath(template, file);
            // Only the first path segment is compared, and the comparison is case-sensitive.
            // AppConfig/x.json goes to UserExtensions, while a file at the template root or under
            // any other folder goes to ServerAPIs.
            var folder = relative.Split(Path.DirectorySeparatorChar)[0];
            var target = Path.Combine(_userExtensionsFolders.Contains(folder) ? userExtensions : serverAPIs, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target, true);
        }

        var appModelsProject = Path.Combine(options.GetAppModelsProjectDirectory(), "AppModels.csproj");
        var userExtensionsProject = Path.Combine(userExtensions, "UserExtensions.csproj");
        Directory.CreateDirectory(options.GetAppModelsProjectDirectory());
        // AppModels references the two data libraries by absolute paths into the repository, so
        // the solution builds only while the repository stays at that path.
        File.WriteAllText(appModelsProject, $"""
            <Project Sdk="Microsoft.NET.Sdk">
              <PropertyGroup>
                <TargetFramework>{targetFramework}</TargetFramework>
              </PropertyGroup>
              <ItemGroup>
                <ProjectReference Include="{Path.Combine(repository, "DallaVo.Data", "DallaVo.Data.csproj")}" />
                <ProjectReference Include="{Path.Combine(repository, "RalmeLia.Data", "RalmeLia.Data.csproj")}" />
              </ItemGroup>
            </Project>
            """);
        File.WriteAllText(userExtensionsProject, $"""
            <Project Sdk="Microsoft.NET.Sdk">
              <PropertyGroup>
                <TargetFramework>{targetFramework}</TargetFramework>
              </PropertyGroup>
              <ItemGroup>
                <None Update="{string.Join(';', _userExtensionsFolders.Select(m => m + "/**"))}" CopyToOutputDirectory="PreserveNewest" />
              </ItemGroup>
            </Project>
            """);

        // The server's project: its references to this repository made absolute, then AppModels and
        // UserExtensions added.
        var serverAPIsProject = options.GetServerAPIsProjectFileName();
        // This must come after the copy loop. The loop overwrites this file on every run, so its
        // includes are still template-relative here and are never resolved twice.
        var document = XDocument.Load(serverAPIsProject);
        var root = document.Root!;
        foreach (var reference in root.Descendants("ProjectReference")) {
            var include = reference.Attribute(PowerServerConstants.INCLUDE)!;
            // Template includes are relative to the repository's ServerAPIs folder. Resolving them
            // against that folder makes them absolute, so they still point at the same projects
            // from the new location.
            include.Value = Path.GetFullPath(Path.Combine(repository, SERVERAPIS_TEMPLATE_SOURCE, include.Value));
        }
        // Descendants also finds a TargetFramework inside a conditional group. A generated one is
        // added only when the template has none anywhere, and it goes first in the file.
        if (!root.Descendants(PowerServerConstants.TARGETFRAMEWORK).Any()) {
            root.AddFirst(new XElement(PowerServerConstants.PROPERTYGROUP, new XElement(PowerServerConstants.TARGETFRAMEWORK, targetFramework)));
        }
        // These two references are relative to the ServerAPIs folder, unlike the repository ones,
        // so they stay valid if the solution folder is moved as a whole.
        root.Add(new XElement(PowerServerConstants.ITEMGROUP,
            new[] { appModelsProject, userExtensionsProject }.Select(m =>
                new XElement("ProjectReference", new XAttribute(PowerServerConstants.INCLUDE, Path.GetRelativePath(serverAPIs, m))))));
        // XDocument.ToString leaves out any XML declaration the template file had.
        File.WriteAllText(serverAPIsProject, document.ToString());

        // MSBuild uses the first Directory.Build.props it finds walking up from a project. This
        // file re-imports the repository's own, so its settings still apply to the generated
        // projects.
        File.WriteAllText(Path.Combine(options.SolutionDirectory, "Directory.Build.props"), $"""
            <Project>
              <Import Project="{Path.Combine(repository, "Directory.Build.props")}" />
            </Project>
            """);

        // A blank name falls back to the folder name. The full path is taken first, so "." gives
        // the real folder name rather than ".".
        var solutionName = string.IsNullOrWhiteSpace(options.SolutionName) ? Path.GetFileName(Path.GetFullPath(options.SolutionDirectory)) : options.SolutionName;
        var solutionFile = Path.Combine(options.SolutionDirectory, solutionName + ".sln");
        File.WriteAllText(solutionFile, GetSolution(options.SolutionDirectory, serverAPIsProject, appModelsProject, userExtensionsProject));
        _logger.LogInformation("{SolutionFile} generated.", solutionFile);

        return Task.FromResult(true);
    }

    /// <summary>
    /// The text of a solution holding the projects, with Debug and Release configurations.
    /// </summary>
    static string GetSolution(string solutionDirectory, params string[] projects)
    {
        var configurations = new[] { "Debug|Any CPU", "Release|Any CPU" };
        // New ids are drawn on every run, so regenerating the solution changes every project id.
        // The B format with upper case gives the braced form the solution format uses.
        var ids = projects.Select(m => Guid.NewGuid().ToString("B").ToUpperInvariant()).ToList();
        var text = new StringBuilder("Microsoft Visual Studio Solution File, Format Version 12.00\n# Visual Studio Version 17\n");
        for (int i = 0; i < projects.Length; i++) {
            // Every project uses the same project type id. Project paths are written relative to
            // the solution directory.
            text.Append($"Project(\"{{9A19103F-16F7-4668-BE54-9A1E7A4F7556}}\") = \"{Path.GetFileNameWithoutExtension(projects[i])}\", \"{Path.GetRelativePath(solutionDirectory, projects[i])}\", \"{ids[i]}\"\nEndProject\n");
        }
        text.Append("Global\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\n");
        foreach (var configuration in configurations) {
            text.Append($"\t\t{configuration} = {configuration}\n");
        }
        text.Append("\tEndGlobalSection\n\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\n");
        // Each project gets an ActiveCfg and a Build.0 line for both configurations, so every
        // project is built in Debug and in Release.
        foreach (var id in ids) {
            foreach (var configuration in configurations) {
                text.Append($"\t\t{id}.{configuration}.ActiveCfg = {configuration}\n\t\t{id}.{configuration}.Build.0 = {configuration}\n");
            }
        }
        text.Append("\tEndGlobalSection\nEndGlobal\n");
        return text.ToString();
    }
}
