/*
 * Exposes the ServerAPI POST endpoints under api/ServerApi/{action}. Each action binds a typed
 * request, hands it to IPowerServerService and, in all but one case, wraps the result with
 * CreateResponse. Under default MVC options the Async suffix is dropped from action names, so the
 * paths line up with the lowercased lists in ErrorResponseHelper, such as createsession or
 * connectandcreatetransaction. TamperProofApiController uses the same route prefix, so an action
 * name added to either class must not repeat one in the other.
 */
using System;
using System.Linq;

using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

using PowerServer.Core;

namespace PowerServer.Api
{
    /// <summary>
    /// Provide a set of api for SnapObject/ServerApi.dll
    /// </summary>
    [ApiController]
    [PowerServerApiActionFilter]
    [PowerServerApiExceptionFilter]
    [ApiExplorerSettings(IgnoreApi = true)]
    [Route("api/[controller]/[action]")]
    [Microsoft.AspNetCore.Authorization.Authorize("ServerAPIs")]
    public class ServerApiController : ControllerBase
    {
        private readonly IPowerServerService _service;
        private readonly IPowerServerValidationClient _validationClient;

        public ServerApiController(IServiceProvider provider)
        {
            // GetRequiredService throws when a service is not registered, so a missing
            // registration makes every action of this controller fail while the controller is
            // being constructed rather than when the service is called.
            _service = provider.GetRequiredService<IPowerServerService>();
            _validationClient = provider.GetRequiredService<IPowerServerValidationClient>();
        }

        /// <summary>
        /// session api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> CreateSessionAsync([FromBody] RequestSession reqData)
        {
            // Replaces whatever the client put in these three fields with values from the live
            // connection, so the service sees the server's own port and both addresses. A missing
            // address becomes the empty string rather than null.
            reqData.ServerPort = HttpContext.Connection.LocalPort;
            reqData.ServerIPAddress = HttpContext.Connection.LocalIpAddress?.ToString() ?? string.Empty;
            reqData.ClientIPAddress = HttpContext.Connection.RemoteIpAddress?.ToString() ?? string.Empty;

            // The session calls pass RequestAborted so the service can stop when the client
            // disconnects; most other actions here call the service without a token.
            var result = await _service.SessionClient.CreateSessionAsync(reqData, HttpContext.RequestAborted);
            return result.CreateResponse();
        }

        /// <summary>
        /// session api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DestroySessionAsync([FromBody] RequestSession reqData)
        {
            // Unlike CreateSession, the port and address fields reach the service exactly as the
            // client sent them.
            var result = await _service.SessionClient.DestroySessionAsync(reqData, HttpContext.RequestAborted);
            return result.CreateResponse();
        }

        /// <summary>
        /// session api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> ConnectAndCreateTransactionAsync([FromBody] RequestConnect reqData)
        {
            // ConnectAndCreateTransaction, CreateTransaction and TestConnection all bind
            // RequestConnect, so the route alone decides which service method handles the same
            // request shape.
            var result = await _service.ConnectAndCreateTransactionAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// trans api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> CommitAndCreateTransaction([FromBody] RequestCommit reqData)
        {
            // Commit and rollback each have their own service method. Both paths, like connect,
            // are in ErrorResponseHelper's transaction list, which fixes the header layout of
            // their failure body when the HMAC check reports -1.
            var result = await _service.CommitAndCreateTransactionAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// trans api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> RollbackAndCreateTransaction([FromBody] RequestRollback reqData)
        {
            var result = await _service.RollbackAndCreateTransactionAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// trans set api
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> UpdateTransactionAsync([FromBody] RequestSetTransaction reqData)
        {
            // This path is in no ErrorResponseHelper list, so an HMAC failure with code -1 here
            // gets the default header layout.
            var result = await _service.UpdateTransactionPropertiesAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// ds retrieves with paramaters
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> RetrieveWithParm(RequestDataWindowRetrieves reqData)
        {
            // Without [FromBody], [ApiController] infers the binding source. A complex request
            // type is read from the body through the input formatter whose CanRead accepts the
            // content type, such as FormDataInputFormatter for multipart/form-data.
            var result = await _service.DataWindowCompositeRetrieveAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// for dw reselect
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DataWindowReselect(RequestDataWindowReselectRow reqData)
        {
            // Binds the same way as RetrieveWithParm, and both paths are in ErrorResponseHelper's
            // DataWindow list.
            var result = await _service.DataWindowReselectRowAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DataStoreUpdate([FromBody] RequestDataWindowUpdate reqData)
        {
            // DataStoreUpdate and SyntaxFromSql complete the DataWindow list, while the embedded
            // SQL routes below fall to the default failure layout.
            var result = await _service.DataStoreUpdateAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// datastore set sql
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> SyntaxFromSql([FromBody] RequestSyntaxFromSql reqData)
        {
            var result = await _service.SyntaxFromSqlAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Provides delete operation based on standard embedded SQL
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DeleteWithParmAsync([FromBody] RequestESqlDelete reqData)
        {
            // The embedded SQL actions map one to one onto the ESql service methods, each with its
            // own request type except the two select actions.
            var result = await _service.ESqlDeleteAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Provides query operation based on standard embedded SQL
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> SelectWithParmAsync([FromBody] RequestESqlSelect reqData)
        {
            // Shares RequestESqlSelect with SelectOneWithParmAsync: the route picks
            // ESqlSelectAsync here and ESqlSelectOneAsync there.
            var result = await _service.ESqlSelectAsync(reqData);
            return result.CreateResponse();
        }


        /// <summary>
        /// Provides insert operation based on standard embedded SQL
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> InsertWithParmAsync([FromBody] RequestESqlInsert reqData)
        {
            var result = await _service.ESqlInsertAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Provides update operation based on standard embedded SQL
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> UpdateWithParmAsync([FromBody] RequestESqlUpdate reqData)
        {
            var result = await _service.ESqlUpdateAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Provides query operation based on standard embedded SQL
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> SelectOneWithParmAsync([FromBody] RequestESqlSelect reqData)
        {
            var result = await _service.ESqlSelectOneAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// select Blob
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> SelectBlobWithParm([FromBody] RequestESqlSelectBlob reqData)
        {
            // Blob select and update bind their own request types rather than the plain select and
            // update ones.
            var result = await _service.ESqlSelectBlobAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// updateblob
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> UpdateBlobWithParm([FromBody] RequestESqlUpdateBlob reqData)
        {
            var result = await _service.ESqlUpdateBlobAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// execute procedure without returning result set
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> StoreProcedureWithParmAsync([FromBody] RequestESqlProcedure reqData)
        {
            // Binds the same RequestESqlProcedure as StoreProcedureReturnDataSetAsync and differs
            // only in the service method it calls.
            var result = await _service.EStoreProcedureAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// exceucte procedure with result set
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> StoreProcedureReturnDataSetAsync([FromBody] RequestESqlProcedure reqData)
        {
            var result = await _service.EStoreProcedureReturnResultSetAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// DynamicExecuteProcedure
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DynamicExecuteProcedure([FromBody] RequestDynamicSql reqData)
        {
            // Five actions here (DynamicExecuteProcedure, DynamicOpenCursor, ImmediateExecute,
            // DynamicExecuteWithParm and DynamicSqlStatement) call DynamicSqlStatementAsync with
            // the same RequestDynamicSql. The route name is not among the arguments passed on.
            var result = await _service.DynamicSqlStatementAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// open cursor
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> CursorWithParmAsync([FromBody] RequestESqlCursor reqData)
        {
            var result = await _service.ECursorAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Dynamic open cursor
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DynamicOpenCursor([FromBody] RequestDynamicSql reqData)
        {
            // Makes the same call as DynamicExecuteProcedure; only the URL differs.
            var result = await _service.DynamicSqlStatementAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Dynamic ImmediateExecute
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> ImmediateExecute([FromBody] RequestDynamicSql reqData)
        {
            var result = await _service.DynamicSqlStatementAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Dynamic ExecuteWithParm
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DynamicExecuteWithParm([FromBody] RequestDynamicSql reqData)
        {
            var result = await _service.DynamicSqlStatementAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Dynamic Describe
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DynamicDescribe([FromBody] RequestDynamicSql reqData)
        {
            // DynamicDescribe is the one action taking RequestDynamicSql that goes to a different
            // service method.
            var result = await _service.DynamicDescribeAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// rpc
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> RpcFunction([FromBody] RequestRpcProcedure reqData)
        {
            // Uses its own request type and service method, with no session or transaction step in
            // this controller before the call.
            var result = await _service.RpcFunctionAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// Disconnect
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DisconnectAsync([FromBody] RequestDisconnect reqData)
        {
            // Disconnect is wrapped by CreateResponse like connect, so its reply takes the same
            // shape as the other actions.
            var result = await _service.DisconnectAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// merge request
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> MergeRequestAsync([FromBody] RequestMerge reqData)
        {
            // The service already returns an IResponseResult here, so it is passed back as is
            // without CreateResponse; any wrapping has to happen inside MergeRequestAsync.
            return await _service.MergeRequestAsync(reqData);
        }

        /// <summary>
        /// 动态sql
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> DynamicSqlStatement([FromBody] RequestDynamicSql reqData)
        {
            // This is the fifth route onto DynamicSqlStatementAsync (see DynamicExecuteProcedure).
            var result = await _service.DynamicSqlStatementAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// create transaction
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> CreateTransactionAsync([FromBody] RequestConnect reqData)
        {
            // Goes to CreateTransactionFromPbTransactionAsync rather than
            // ConnectAndCreateTransactionAsync, although both take RequestConnect.
            var result = await _service.CreateTransactionFromPbTransactionAsync(reqData);
            return result.CreateResponse();
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> TestConnectionAsync([FromBody] RequestConnect reqData)
        {
            // Takes the same RequestConnect shape again; the route selects TestConnectionAsync.
            var result = await _service.TestConnectionAsync(reqData);
            return result.CreateResponse();
        }
        
        /// <summary>
        /// Sets SQL from expression preview
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [HttpPost]
        public async Task<IResponseResult> SqlPreviewAsync([FromBody] RequestSqlPreview reqData)
        {
            // As in every action here except MergeRequestAsync, the service result goes through
            // CreateResponse, so the reply shape depends on that method rather than on this class.
            var result = await _service.SqlPreviewAsync(reqData);
            return result.CreateResponse();
        }
    }
}
