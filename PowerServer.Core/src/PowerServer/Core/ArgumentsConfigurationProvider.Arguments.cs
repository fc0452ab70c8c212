namespace PowerServer.Core;

public partial class ArgumentsConfigurationProvider
{
	/// <summary>
	/// The applications argument lists application names separated by commas or semicolons; each
	/// becomes an application with default settings. No argument gives no applications.
	/// </summary>
	private void GetApplications()
	{
		if (!parsedArguments.IgnoreDbApplications())
			return;

		foreach (var name in parsedArguments.ApplicationsArgument().Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			_applications.Add(new ApplicationConfigurationItem(name, new ApplicationConfiguration()));
		}
	}

	private sealed partial class ParsedArguments
	{
		public bool IgnoreDbConnections() => _ignoreDbConnections;

		public bool IgnoreDbApplications() => _ignoreDbApplications;

		public string ApplicationsArgument() => _ignoreDbApplicationsArgument;

		public string DefaultWebsite() => _defaultWebsite;

		/// <summary>The connections switch is on when its argument reads as true.</summary>
		public void IgnoreArgumentsDbConnections(string? value)
		{
			_ignoreDbConnectionsArgument = value ?? string.Empty;
			_ignoreDbConnections = bool.TryParse(value, out var on) && on;
		}

		public void IgnoreArgumentsDbConnections(bool value) => _ignoreDbConnections = value;

		/// <summary>The applications argument holds the application list; any list turns the switch on.</summary>
		public void IgnoreArgumentsDbApplications(string? value)
		{
			_ignoreDbApplicationsArgument = value ?? string.Empty;
			_ignoreDbApplications = !string.IsNullOrWhiteSpace(value);
		}

		public void IgnoreArgumentsDbApplications(bool value) => _ignoreDbApplications = value;

		public void DefaultWebsite(string? value) => _defaultWebsite = value ?? string.Empty;
	}
}
