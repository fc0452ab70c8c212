/*
 * Attribute carrying a request type, as CursorExecutor declares DynamicCommand through it.
 */
using System;
using PowerServer.Shared;

internal sealed class RegisterForAttribute : RegistryAttribute
{
	private readonly Type targetType;

	public RegisterForAttribute(Type targetType)
	{
		this.targetType = targetType;
	}

	public Type RequestType => targetType;
}
