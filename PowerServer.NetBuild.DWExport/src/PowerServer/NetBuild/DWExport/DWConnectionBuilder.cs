/*
 * Turns the connection settings of a conversion request into schema providers, each tagged with
 * the scope it applies to. GetDbSchemaProvidersAsync walks the request-wide connections first,
 * then each parse source's connections, then those of that source's libraries, and calls
 * GetSchemaProvider for every entry. GetSchemaProvider finds a connector for the database type
 * through the injected factory, verifies it when the connector supports that, and wraps the built
 * connection context in a DWDbSchemaProvider. Entries it cannot resolve are logged and left out of
 * the result.
 */
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport
{
    // 数据库连接服务
    class DWConnectionBuilder
    {
        private readonly IDbConnectorFactory _factory;
        private readonly ILogger _logger;

        public DWConnectionBuilder(IDbConnectorFactory factory, ILogger logger)
        {
            _factory = factory;
            _logger = logger;
        }

        /// <summary>
        /// Runs on a thread-pool task; the token is checked between entries, so a cancellation ends
        /// the task as cancelled rather than returning a partial list.
        /// </summary>
        public Task<IEnumerable<IDbSchemaProvider>> GetDbSchemaProvidersAsync(DWConverterParameter parameter, CancellationToken cancellationToken)
        {
            return Task.Run<IEnumerable<IDbSchemaProvider>>(() =>
            {
                List<IDbSchemaProvider> connectionContexts = new List<IDbSchemaProvider>();
                if (parameter.Connection != null)
                {
                    foreach (var connectModel in parameter.Connection)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var context = this.GetSchemaProvider(connectModel);
                        if (context != null)
                        {
                            // Request-wide connections always get a folder scope of kind "pbw"
                            // pointing at the workspace path, or at an empty path when PbwPath is
                            // null.
                            context.Scope = new UseScope(true, "pbw", parameter.PbwPath ?? "");
                            connectionContexts.Add(context);
                        }
                    }
                }

                // Connections found on a source and on its libraries both receive the source's
                // scope, so a library-level provider carries the source path, not the library's
                // own path.
                foreach (var item in parameter.ParseSources)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (item.Connection != null)
                    {
                        // Only PBL folders and workspace files count as folder scopes; PBT and PBL
                        // sources get isFolder false.
                        var isFolder = item.Type == ParseSourceType.PBLFolder || item.Type == ParseSourceType.PbworkspaceFile;
                        foreach (var connectModel in item.Connection)
                        {
                            var context = this.GetSchemaProvider(connectModel);
                            if (context != null)
                            {
                                context.Scope = new UseScope(isFolder, item.Type.ToString(), item.SourcePath);
                                connectionContexts.Add(context);
                            }
                        }
                        // Library connections are visited only inside this branch, that is, only
                        // when the source's own Connection list is not null.
                        foreach (var pbl in item.Pbls)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (pbl.Connection != null)
                            {
                                foreach (var connectModel in pbl.Connection)
                                {
                                    var context = this.GetSchemaProvider(connectModel);
                                    if (context != null)
                                    {
                                        context.Scope = new UseScope(isFolder, item.Type.ToString(), item.SourcePath);
                                        connectionContexts.Add(context);
                                    }
                                }
                            }
                        }
                    }
                }

                return connectionContexts;
            }, cancellationToken);
        }

        /// <summary>
        /// Returns null after logging when the type is blank or no connector is registered for it,
        /// and throws when a verifiable connector reports that it is unavailable.
        /// </summary>
        public DWDbSchemaProvider GetSchemaProvider(ConnectionModel model)
        {
            if (!string.IsNullOrWhiteSpace(model.Type))
            {
                Dictionary<string, object> otherParament = new Dictionary<string, object>();
                var provider = _factory.GetDatabaseProvider(model.Type);
                if (provider != null)
                {
                    if (provider is IDbConnectorVerification verification)
                    {
                        var result = verification.Check();
                        if (!result.Available)
                        {
                            // The message joins the check's message and download URL with a line
                            // break; throwing here also aborts the whole provider walk in
                            // GetDbSchemaProvidersAsync.
                            throw new Exception(result.Message + " \r\n" + result.DownloadUrl);
                        }
                    }
                    // The connector gets a fresh GUID string and an empty extra-parameter
                    // dictionary; the dialect flags below go only to the schema provider.
                    var context = provider.BuildDbConnectionContext(Guid.NewGuid().ToString(), model.ConnectionString, otherParament);
                    // These three keys are the values
                    // DWDbSchemaProvider.GetConnectionOtheParameter can return; lookups use the
                    // dictionary's default case-sensitive comparison.
                    var otherParameter = new Dictionary<string, object>
                    {
                        { "DelimitIdentifier",model.DelimitIdentifier},
                        { "OuterJoinSyntax",model.OuterJoinSyntax},
                        { "IsNullableType",model.IsNullableType},
                    };
                    return new DWDbSchemaProvider(context, otherParameter);
                }
            }

            // Reached for a blank type as well as an unknown one; a null type is formatted as an
            // empty string.
            _logger.LogError(string.Format(Lang.DATAWINDOW_CONNECTION_ERROR1, model.Type ?? ""));
            return null;
        }
    }
}
