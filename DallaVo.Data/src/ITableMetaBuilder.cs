/*
 * Declares a builder that fills an IDwTable instance.
 */
namespace DallaVo.Data
{
    interface ITableMetaBuilder
    {
        void Build(IDwTable tableMeta);
    }
}
