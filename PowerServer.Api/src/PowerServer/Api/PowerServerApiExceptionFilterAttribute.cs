/*
 * Turns any exception thrown by an action into a JSON body of {"header": [...], "content": null}
 * instead of an error response. The header list always starts with "2.1" and 0 and always ends
 * with the exception message. The entries in between depend on which group of request paths the
 * request belongs to: session, DataWindow, transaction or any other path. Setting ExceptionHandled
 * makes MVC send this result in place of the exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace PowerServer.Api
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    internal class PowerServerApiExceptionFilterAttribute : ExceptionFilterAttribute
    {
        /// <summary>
        /// All paths are stored lowercase and matched against the lowercased request path. Matching
        /// ignores case but must be exact, so a trailing slash or extra segment falls to the
        /// default branch.
        /// </summary>
        private readonly IList<string> _dwApi;
        private readonly IList<string> _transApi;
        private readonly IList<string> _sessionApi;
        public PowerServerApiExceptionFilterAttribute()
        {
            _dwApi = new List<string>() { "/api/serverapi/retrievewithparm", "/api/serverapi/datawindowreselect", "/api/serverapi/datastoreupdate", "/api/serverapi/syntaxfromsql" };
            _transApi = new List<string>() { "/api/serverapi/connectandcreatetransaction", "/api/serverapi/commitandcreatetransaction", "/api/serverapi/rollbackandcreatetransaction" };
            _sessionApi = new List<string>() { "/api/serverapi/createsession", "/api/serverapi/destroysession" };
        }

        /// <summary>
        /// Returns the exception message along with the header information as a response to the client that sent the request
        /// </summary>
        public override Task OnExceptionAsync(ExceptionContext context)
        {
            PathString path = context.HttpContext.Request.Path;
            List<object> header = new();
            header.Add("2.1");
            header.Add(0);
            if (_sessionApi.Contains(path.Value.ToLower())!)
            {
                // Session header: ["2.1", 0, -1, message], four entries.
                header.Add(-1);
                header.Add(context.Exception.Message);
            }
            else if (_dwApi.Contains(path.Value.ToLower())!)
            {
                // DataWindow header: ["2.1", 0, 0, null, -1, message], six entries.
                header.Add(0);
                header.Add(null!);
                header.Add(-1);
                header.Add(context.Exception.Message);
            }
            else if (_transApi.Contains(path.Value.ToLower())!)
            {
                // Transaction header: ["2.1", 0, 0, null, null, -1, -1, message], eight entries.
                header.Add(0);
                header.Add(null!);
                header.Add(null!);
                header.Add(-1);
                header.Add(-1);
                header.Add(context.Exception.Message);
            }
            else
            {
                // Default header: ["2.1", 0, 0, null, -1, -1, message], seven entries.
                header.Add(0);
                header.Add(null!);
                header.Add(-1);
                header.Add(-1);
                header.Add(context.Exception.Message);
            }

            context.Result = new JsonResult(new Dictionary<string, object>
                {
                    { "header", header },
                    { "content", null! }
                });
            context.ExceptionHandled = true;
            return Task.CompletedTask;
        }
    }
}
