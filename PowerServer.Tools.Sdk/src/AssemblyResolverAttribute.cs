/*
 * Assembly-level attribute whose subclasses plug resolution logic into AssemblyResolver; several
 * are allowed per assembly.
 */
using System.Reflection;

namespace PowerServer.Tools.Sdk;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public abstract class AssemblyResolverAttribute : Attribute, IAssemblyResolver
{
    public abstract bool TryGetAssembly(AssemblyResolveEventArgs e, out Assembly? assembly);
}
