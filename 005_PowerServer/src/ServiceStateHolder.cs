using PowerServer.Core;

internal class ServiceStateHolder : ResultBase
{
	private int base_SQLCode;
}
