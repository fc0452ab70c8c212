/*
 * MVC action filter that stops requests whose model binding failed and logs every request and its
 * result. Before the action runs, OnActionExecuting collects all model-state errors into one
 * message, logs it and throws. Otherwise it logs the action arguments. After the action,
 * OnActionExecuted logs ObjectResult values and picks the log level from IResponseResult.IsSuccess
 * when the value implements it. Each message text is built inside the formatter delegate passed to
 * Log, and GetTitle prefixes every message with the action name, trace identifier and UTC time.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using PowerServer.Core;

namespace PowerServer.Api
{
    internal class PowerServerApiActionFilter : ActionFilterAttribute
    {
        private readonly JsonSerializerOptions _jsonSerializerOptions = new()
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var logger = context.HttpContext.RequestServices.GetRequiredService<ILogger<ServerApiController>>();
            if (!context.ModelState.IsValid && context.ModelState.ErrorCount > 0)
            {
                var sb = new StringBuilder();
                foreach (var item in context.ModelState)
                {
                    if (item.Value.Errors.Any())
                    {
                        // A key "Name" with two errors adds the line "Name: " followed by one line
                        // for each error message.
                        sb.AppendLine($"{item.Key}: ");
                        foreach (var err in item.Value.Errors)
                        {
                            sb.AppendLine(err.ErrorMessage);
                        }
                    }
                }
                var strErr = sb.ToString();
                logger.LogError(strErr);
                // Throwing here means the action never runs, and the combined error text becomes
                // the exception message.
                throw new ArgumentException(strErr);
            }
            // Event ids separate the four cases: 1001 request, 1002 successful result, 1003 failed
            // result, 1004 result that is not an IResponseResult.
            logger.Log(LogLevel.Debug, 1001, this, null, (state, ex) =>
            {
                // Only the first argument is checked. If it is a RequestMainDataBase, its own
                // GetLogInfo text is logged. Otherwise every argument is serialized. With no
                // arguments, FirstOrDefault returns a default pair with a null Value, so the empty
                // dictionary is serialized.
                var request = context.ActionArguments.FirstOrDefault().Value is RequestMainDataBase rmdb ? rmdb.GetLogInfo() : JsonSerializer.Serialize(context.ActionArguments, _jsonSerializerOptions);
                return $"{GetTitle(context)}: get request ({Environment.NewLine}{request}).";
            });
        }

        public override void OnActionExecuted(ActionExecutedContext context)
        {
            // Results that are not ObjectResult, such as status-only results, are not logged.
            if (context.Result is ObjectResult objectResult)
            {
                var logger = context.HttpContext.RequestServices.GetRequiredService<ILogger<ServerApiController>>();
                var resultObject = objectResult.Value;
                if (resultObject is IResponseResult baseResult)
                {
                    if (baseResult.IsSuccess)
                        logger.Log(LogLevel.Debug, 1002, this, null, (state, ex) => $"{GetTitle(context)}: get result ({Environment.NewLine}{baseResult.LogInfo}).");
                    else
                        logger.Log(LogLevel.Error, 1003, this, null, (state, ex) => $"{GetTitle(context)}: get result ({Environment.NewLine}{baseResult.LogInfo}).");
                }
                else
                    logger.Log(LogLevel.Debug, 1004, this, null, (state, ex) =>
                    {
                        var result = JsonSerializer.Serialize(objectResult.Value, _jsonSerializerOptions);
                        return $"{GetTitle(context)}: get result ({Environment.NewLine}{result}).";
                    });
            }
        }

        private string GetTitle(FilterContext context)
        {
            // The "action" route value is preferred. Only when routing has no such value does the
            // descriptor's display name stand in.
            if (!context.ActionDescriptor.RouteValues.TryGetValue("action", out var action))
            {
                action = context.ActionDescriptor.DisplayName;
            }

            // The format FFFFFFF shows up to seven fractional-second digits and drops trailing
            // zeros.
            return $"{action}({context.HttpContext.TraceIdentifier})({DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF")})";
        }
    }
}
