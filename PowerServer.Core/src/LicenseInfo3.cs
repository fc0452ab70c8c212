/*
 * Holds a licence key and an instance key as settable strings, both starting empty rather than
 * null.
 */
using System.Text.Json.Serialization;

internal sealed class LicenseInfo3
{
	private string _licenseKey = string.Empty;
	private string _instanceKey = string.Empty;

	public string LicenseKey
	{
		get => _licenseKey;
		set => _licenseKey = value;
	}

	public string InstanceKey
	{
		get => _instanceKey;
		set => _instanceKey = value;
	}
}
