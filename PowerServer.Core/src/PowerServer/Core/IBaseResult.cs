/*
 * Common shape of every result: identity fields, session, transaction and content, plus a log
 * string and a builder for the response.
 */
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core
{
    public interface IBaseResult
    {
        /// <summary>
        /// IsSuccess carries JsonIgnore, so it serves code and is left out of JSON written through
        /// this interface.
        /// </summary>
        [JsonIgnore]
        bool IsSuccess { get; }

        string Version { get; }
        string RequestId { get; }
        string AppName { get; }
        string Namespace { get; }
        ISessionValidationResult Session { get;  }
        int Type { get; }

        IResponseTransaction Transaction { get;  }

        object Content { get; } 
        string GetLogInfo();

        IResponseResult CreateResponse();
    }
}
