/*
 * Lets requests through the ServerAPIs and ManagementAPIs policies when PowerServer authentication
 * is switched off. For an endpoint carrying an Authorize attribute with either policy, every
 * pending requirement is marked as met, so the authenticated-user requirement does not reject
 * anonymous callers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using PowerServer.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AspNetCore.Hosting
{
    /// <summary>
    /// 用于设置在禁用认真时DataProvider的Authorization认证结果
    /// </summary>
    public class PowerServerAuthorizationHandler : IAuthorizationHandler
    {
        private readonly IOptionsMonitor<PowerServerOptions> _options;

        public PowerServerAuthorizationHandler(IOptionsMonitor<PowerServerOptions> options)
        {
            _options = options;
        }

        public Task HandleAsync(AuthorizationHandlerContext context)
        {
            //未开启认证属性的情况下，认为DataProviders的authorize是满足的
            if(!_options.CurrentValue.EnableAuthentication && TryGetEndpoint(context.Resource, out var endpoint))
            {
                if (endpoint.Metadata.OfType<AuthorizeAttribute>().Any(x =>
                        x.Policy == "ServerAPIs" ||
                        x.Policy == "ManagementAPIs"
                    ))
                {
                    // The requirements are copied first because Succeed removes each one from
                    // PendingRequirements, which would change the collection while it is being
                    // enumerated.
                    foreach (var item in context.PendingRequirements.ToArray())
                    {
                        context.Succeed(item);
                    }
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Accepts an HttpContext, taking its routed endpoint, or an Endpoint; any other resource
        /// yields false, and the handler then leaves the context unchanged.
        /// </summary>
        private bool TryGetEndpoint(object resource, [MaybeNullWhen(false)] out Endpoint endpoint)
        {
            if (resource is HttpContext httpContext)
            {
                endpoint = httpContext.GetEndpoint();
                return true;
            }

            if (resource is Endpoint resourceEndpoint)
            {
                endpoint = resourceEndpoint;
                return true;
            }

            endpoint = null;
            return false;
        }
    }
}
