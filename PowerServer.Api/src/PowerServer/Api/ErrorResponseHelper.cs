/*
 * Builds the failure body that HmacMiddleware writes as JSON when a request fails its check. The
 * body is a dictionary with a positional "header" list and a null "content". When the reported
 * code is -1, the middleware asks for the common form, whose header layout depends on which of
 * three fixed route lists holds the request path. Any other code gets the fixed HMAC form.
 * Matching is exact against the lowercased path, so list entries must be lowercase, and a path
 * with a trailing slash falls to the default layout.
 */
using System.Collections.Generic;

namespace PowerServer.Api
{
    internal static class ErrorResponseHelper
    {
        private readonly static IList<string> _dwApi = new List<string>
        {
            "/api/serverapi/retrievewithparm",
            "/api/serverapi/datawindowreselect",
            "/api/serverapi/datastoreupdate",
            "/api/serverapi/syntaxfromsql"
        };

        private readonly static IList<string> _transApi = new List<string>
        {
            "/api/serverapi/connectandcreatetransaction",
            "/api/serverapi/commitandcreatetransaction",
            "/api/serverapi/rollbackandcreatetransaction"
        };

        private readonly static IList<string> _sessionApi = new List<string>
        {
            "/api/serverapi/createsession",
            "/api/serverapi/destroysession"
        };

        /// <summary>
        /// The header always has eight entries whatever the path, with the code at index 2 and the
        /// message at index 3.
        /// </summary>
        public static IDictionary<string, object> BuildHmacFailedContent(int errorCode, string errorMsg)
        {
            return new Dictionary<string, object>
            {
                {
                    "header",
                    new List<object>
                    {
                        "2.1",
                        0,
                        errorCode,
                        errorMsg,
                        null,
                        -1,
                        0,
                        null
                    }
                },
                {"content", null}
            };
        } 
        
        public static IDictionary<string, object> BuildCommonFailedContent(string url, int errorCode, string errorMsg)
        {
            // A null or blank URL becomes the empty string, which matches no list and takes the
            // default layout. For example, "/API/ServerApi/CreateSession" lowercases to a session
            // entry and yields ["2.1", 0, code, msg].
            var lowerCaseUrl = !string.IsNullOrWhiteSpace(url) ? url.ToLower() : string.Empty;
            var header = new List<object>
            {
                "2.1",
                0
            };
            if (_sessionApi.Contains(lowerCaseUrl))
            {
                header.Add(errorCode);
                header.Add(errorMsg);
            }
            else if (_dwApi.Contains(lowerCaseUrl))
            {
                // Six entries: the code at index 4 and the message at 5.
                header.Add(0);
                header.Add(null);
                header.Add(errorCode);
                header.Add(errorMsg);
            }
            else if (_transApi.Contains(lowerCaseUrl))
            {
                // Eight entries: the code at indices 5 and 6 and the message at 7.
                header.Add(0);
                header.Add(null);
                header.Add(null);
                header.Add(errorCode);
                header.Add(errorCode);
                header.Add(errorMsg);
            }
            else
            {
                // Seven entries: the code at indices 4 and 5 and the message at 6.
                header.Add(0);
                header.Add(null);
                header.Add(errorCode);
                header.Add(errorCode);
                header.Add(errorMsg);
            }

            return new Dictionary<string, object>
            {
                {
                    "header",
                    header
                },
                {"content", null}
            };
        }
    }
}
