/*
 * Declares a builder that fills an IWindowMeta instance.
 */
namespace DallaVo.Data
{
    interface IWindowMetaBuilder
    {
        void Build(IWindowMeta windowMeta);
    }
}
