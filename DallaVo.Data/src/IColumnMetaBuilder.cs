/*
 * Internal contract whose Build call receives the column metadata list to process.
 */
namespace DallaVo.Data;

internal interface IColumnMetaBuilder
{
    void Build(IMetaList<IColumnMeta> columns);
}
