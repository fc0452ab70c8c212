/*
 * Declares a builder that fills a list of report metadata.
 */
namespace DallaVo.Data
{
	interface IReportMetaBuilder
	{
		void Build(IMetaList<IReportMeta> reports);
	}
}
