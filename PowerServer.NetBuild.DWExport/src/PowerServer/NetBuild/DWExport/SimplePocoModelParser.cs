/*
 * Adds nothing to DWModelParser, so all behavior comes from the base class.
 */
namespace PowerServer.NetBuild.DWExport;

class SimplePocoModelParser : DWModelParser
{
}
