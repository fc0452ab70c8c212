using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

using PowerServer.Core;

namespace PowerServer.Api
{
    /// <summary>
    /// Provides a set of APIs related to SnapObject anti-tampering
    /// </summary>
    [ApiController]
    [ApiExplorerSettings(IgnoreApi = true)]
    [Route("api/ServerApi/[action]")]
    [Microsoft.AspNetCore.Authorization.Authorize("ServerAPIs")]
    public class TamperProofApiController : ControllerBase
    {
        /// <summary>
        /// Every action passes HttpContext.RequestAborted to this client, so a client disconnect
        /// cancels the pending validation call.
        /// </summary>
        private readonly IPowerServerValidationClient _validationClient;

        /// <summary>
        /// Actions are routed by name; ASP.NET Core trims the Async suffix by default, so
        /// VerifyAsync is served at api/ServerApi/Verify.
        /// </summary>
        public TamperProofApiController(IServiceProvider provider)
        {
            // GetRequiredService throws if the client is not registered, so the failure surfaces
            // when the controller is created.
            _validationClient = provider.GetRequiredService<IPowerServerValidationClient>();
        }

        /// <summary>
        /// Verify client files
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        public Task<string> VerifyAsync([FromBody] RequestSecurityVerification reqData) => _validationClient.VerifyAsync(reqData, HttpContext.RequestAborted);

        /// <summary>
        /// Get the file information of the verified file
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        public Task<string> VerificationFilesAsync() => _validationClient.VerificationFilesAsync(HttpContext.RequestAborted);

        /// <summary>
        /// Get the verification result
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        public Task<string> VerificationResultAsync() => _validationClient.VerificationResultAsync(HttpContext.RequestAborted);

        /// <summary>
        /// Record failed validation information
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        public Task VerificationFailedAsync([FromBody] RequestSecurityReport reqData) => _validationClient.VerificationFailedAsync(reqData, HttpContext.RequestAborted);

        /// <summary>
        /// Get the validation data
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        public Task<string> ValidationDataAsync([FromBody] RequestValidationData reqData) => _validationClient.ValidationDataAsync(reqData, HttpContext.RequestAborted);
    }
}
