using System.Runtime.CompilerServices;

// The providers build on 006's internal members (options, column modifications, SQL provider
// interfaces), so each provider assembly sees them.
[assembly: InternalsVisibleTo("RalmeLia.Data.PostgreSql")]
[assembly: InternalsVisibleTo("RalmeLia.Data.MySql")]
[assembly: InternalsVisibleTo("RalmeLia.Data.Odbc")]
[assembly: InternalsVisibleTo("RalmeLia.Data.SqlServer")]
[assembly: InternalsVisibleTo("RalmeLia.Data.Oracle")]
[assembly: InternalsVisibleTo("RalmeLia.Data.DB2")]
[assembly: InternalsVisibleTo("RalmeLia.Data.Informix")]
[assembly: InternalsVisibleTo("RalmeLia.Data.Providers.Tests")]
