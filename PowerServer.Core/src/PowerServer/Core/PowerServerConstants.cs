/*
 * Shared string constants for hosting: a configuration path key, authentication scheme and policy
 * names, the hosting startup assembly, the current and compatible protocol versions, the
 * management sign-in route and health check tag labels.
 */
namespace PowerServer.Core;

public class PowerServerConstants
{
	public const string PathBase = "PathBase";
	public const string DefaultSchema = "ServerAPIsSchema";
	public const string DefaultAuthorizePolicy = "ServerAPIs";
	public const string ManagementAPIAuthorizePolicy = "ManagementAPIs";

	public const string HostingStartupAssemblyName = "PowerServer.Api";
	public const string PROTOCOLVERSION = "2.1";
	public const string COMPATIBLEPROTOCOLVERSION = "2.0";

	/// <summary>
	/// The management API's sign-in route, "/Identity/Token"; the host answers it with Forbidden.
	/// </summary>
	public static class ManagementAPIController
	{
		public const string Identity = "Identity";
		public const string Action = "Token";
	}

	public class HealthCheckTags
	{
		/// <summary>
		/// The seven labels declared below, in this order; const values are fixed at compile time,
		/// so the array never picks up nulls despite coming first.
		/// </summary>
		public static readonly string[] All = { Network, License, Security, Connection, Performance, Notification, Others };
		public const string Network = "Checks on Network Status";
		public const string License = "Checks on License Status";
		public const string Security = "Checks on Security Configuration";
		public const string Connection = "Checks on Connection Configuration";
		public const string Performance = "Checks on Database Performance";
		public const string Notification = "Checks on Notification Configuration";
		public const string Others = "Checks others";
	}
}
