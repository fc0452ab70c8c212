using PowerServer.Core;

internal sealed class RunSettings
{
	private bool _enableHmac;
	private RunMode _runMode;

	/// <summary>
	/// This switches HMAC on or off for the security run settings.
	/// </summary>
	public bool EnableHmac
	{
		get => _enableHmac;
		set => _enableHmac = value;
	}

	/// <summary>
	/// حالت و سطح اجرای 
	/// </summary>
	public RunMode RunMode
	{
		get => _runMode;
		set => _runMode = value;
	}
}
