using System.Collections.Generic;
using System.Threading.Tasks;

using PowerServer.Core;

using Microsoft.AspNetCore.Http;

namespace PowerServer.Api
{

    /// <summary>
    /// Provided for third-party code requests to verify the middleware used by the return result
    /// </summary>
    /// <remarks>
    /// Technical support HMAC
    /// Use the ASP.Net pipeline for verification and data acquisition before performing work such as model binding and validation
    /// </remarks>
    internal class HmacMiddleware
    {
        private readonly IHmacHandler _hamcHanlder;
        private readonly RequestDelegate _next;

        public HmacMiddleware(RequestDelegate next, IHmacHandler hmacHandler)
        {
            _next = next;
            _hamcHanlder = hmacHandler;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            if (context.Request.Path.HasValue)
            {
                var path = context.Request.Path.Value;

                if (_hamcHanlder.CanHandle(path))
                {
                    context.Request.EnableBuffering();
                    var result = await _hamcHanlder.HandleAsync(context, context.RequestAborted);
                    context.Request.Body.Position = 0;

                    if (!result.IsSuccess)
                    {
                        IDictionary<string, object> errData;

                        if (result.ErrorCode == -1)
                        {
                            errData =
                                ErrorResponseHelper.BuildCommonFailedContent(path, result.ErrorCode,
                                    result.ErrorMessage);
                        }
                        else
                        {
                            errData = ErrorResponseHelper.BuildHmacFailedContent(result.ErrorCode, result.ErrorMessage);
                        }

                        await context.Response.WriteAsJsonAsync(errData);
                        return;
                    }
                }
            }

            await _next(context);
        }
    }
}
