/*
 * CanHandle sees only the request path, while HandleAsync gets the whole HttpContext and a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace PowerServer.Core;

public interface IHmacHandler
{
    bool CanHandle(string requestPath);

    Task<HandleResult> HandleAsync(HttpContext context, CancellationToken cancellationToken);
}
