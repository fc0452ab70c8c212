/*
 * Uses the shared options unchanged and adds no settings of its own.
 */
namespace PowerServer.Tools.Sdk;

public class ProjectOptions : CommonOptions
{
    
}
