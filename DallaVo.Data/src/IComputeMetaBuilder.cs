/*
 * Internal contract whose Build call receives the computed-field metadata list to process.
 */
namespace DallaVo.Data;

internal interface IComputeMetaBuilder
{
    void Build(IMetaList<IComputeMeta> computes);
}
