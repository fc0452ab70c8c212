/*
 * Wraps the runtime's assembly-resolve arguments and parses the requested name into an
 * AssemblyName. A blank name gets an empty AssemblyName instead.
 */
using System.Reflection;

namespace PowerServer.Tools.Sdk;

public class AssemblyResolveEventArgs : ResolveEventArgs
{
    public AssemblyResolveEventArgs(ResolveEventArgs args) : base(args.Name, args.RequestingAssembly)
    {
        if (!String.IsNullOrWhiteSpace(args.Name))
        {
            this.AssemblyName = new AssemblyName(args.Name);
        }
        else
        {
            this.AssemblyName = new();
        }
    }

    public AssemblyName AssemblyName { get; }
}
