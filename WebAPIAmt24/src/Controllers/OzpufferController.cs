/*
 * Serves HTTP endpoints under api/Ozpuffer/{action} that read and add ozpuffer rows through the
 * injected IOzpufferService. Retrieve and Create wrap the service calls, turn any exception into a
 * 500 carrying the exception message, and map an empty result to 404 or a non-positive count to
 * 409.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using WebAPIAmt24.Models;
using WebAPIAmt24.Services;

namespace WebAPIAmt24.Controllers
{
    /// <summary>
    /// The [action] token puts the method name in the path, so Retrieve is served at GET
    /// api/Ozpuffer/Retrieve.
    /// </summary>
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class OzpufferController : ControllerBase
    {
        private readonly IOzpufferService _service;

        public OzpufferController(IOzpufferService Service)
        {
            _service = Service;
        }

        [HttpGet]
        [ProducesResponseType(200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(500)]
        public ActionResult<IDataStore> Retrieve()
        {
            // This empty store is replaced by the service result, and every exception path returns
            // before it is read.
            IDataStore ozpuffers = new DataStore("d_ozpuffer");

            try
            {
                ozpuffers = _service.Retrieve();
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, ex.Message);
            }

            // An empty table gives a RowCount of zero and a 404 rather than an empty 200.
            if (ozpuffers.RowCount <= 0)
            {
                return NotFound("No rows retrieved.");
            }

            return Ok(ozpuffers);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(409)]
        [ProducesResponseType(500)]
        public ActionResult<int> Create([FromBody] IList<D_Ozpuffer> ozpuffer)
        {
            int updated;

            try
            {
                // Only the first element of the posted array is passed on, so a body of two rows
                // leads to one Create call.
                updated = _service.Create(ozpuffer.FirstOrDefault()!);
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, ex.Message);
            }

            // A count of zero or less from the service is reported as 409 Conflict.
            if (updated <= 0)
            {
                return Conflict();
            }

            return Ok(updated);
        }

        [HttpGet]
        public ActionResult<IEnumerable<string>> Load()
        {
            return new string[] { "value1", "value2" };
        }
    }
}
