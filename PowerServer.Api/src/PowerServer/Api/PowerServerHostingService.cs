/*
 * Tells callers where the host can be reached and opens a data stream embedded in the assembly.
 * GetDisplayAddress returns the current request's full URL during a request. Outside a request it
 * falls back to GetListenAddresses, which reads the server's address feature and returns a single
 * default wildcard address when none are configured.
 */
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using PowerServer.Core;

namespace PowerServer.Api
{
    internal class PowerServerHostingService : IPowerServerHostingService
    {
        private readonly IServer _server;
        private readonly IHttpContextAccessor _accessor;

        public PowerServerHostingService(IServer server, IHttpContextAccessor accessor)
        {
            _server = server;
            _accessor = accessor;
        }

        public string? GetDisplayAddress()
        {
            // HttpContext is non-null only while a request is being handled, for example during
            // startup code it is null.
            var context = _accessor.HttpContext;
            if (context is not null)
            {
                return context.Request.GetDisplayUrl();
            }
            var addresses = GetListenAddresses();
            // The first https address wins. If there is none, the last address is returned, so a
            // list of two http entries yields the second.
            return addresses.FirstOrDefault(x => x.StartsWith("https://")) ?? addresses.LastOrDefault();
        }

        public string[]? GetListenAddresses()
        {
            string[]? addresses = null;
            var feature = _server.Features.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>();
            if (feature is not null)
            {
                addresses = feature.Addresses.ToArray();
            }
            // This covers both a missing address feature and an empty address list, so the method
            // never returns null or an empty array.
            if (addresses is null || addresses?.Length == 0)
            {
                addresses = new string[] { "http://+:80" };
            }
            return addresses;
        }

        public Stream? GetBootStrapData()
        {
            // Only the first resource name that has the given prefix and the ".bootstrapdata.bin"
            // suffix is opened. The part between them can vary.
            var resource = typeof(PowerServerHostingService).Assembly.GetManifestResourceNames().FirstOrDefault<string>(m => m.StartsWith("PowerServer.Api.bootstrapdata.") && m.EndsWith(".bootstrapdata.bin"));
            return typeof(PowerServerHostingService).Assembly.GetManifestResourceStream(resource);
        }
    }
}
