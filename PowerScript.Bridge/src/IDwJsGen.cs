/*
 * Writable node with PublishPath and ResourceBase as IExpressionable strings, the same pair that
 * IDwCssGen carries.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwJsGen : IDwReadOnlyJsGen, IDwNode<IDwJsGen>, IDw<IDwJsGen>, IDw
{
    new IExpressionable<string> PublishPath { get; set; }

    new IExpressionable<string> ResourceBase { get; set; }
}
