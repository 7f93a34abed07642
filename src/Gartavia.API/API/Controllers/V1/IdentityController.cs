/*
 * Serves GET api/v1/users/{auth} by passing the route segment to the injected IGartaviaService,
 * which resolves an account that is returned as the response body. The constructor also takes a
 * file logger from LoggerFactory into a static field, so each controller instance overwrites the
 * same shared logger.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Gartavia.Models.DTO;
using Gartavia.Services.Interface;
using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Models;

namespace Gartavia.API.Controllers.V1
{
    public class IdentityController : ControllerBase
    {
        private readonly IConfiguration configuration;
        public readonly IGartaviaService gartaviaService = null;
        private static IGartaviaLogger _logger;

        public IdentityController(IGartaviaService gartaviaService, IConfiguration configuration)
        {
            this.gartaviaService = gartaviaService;
            this.configuration = configuration;
            _logger = LoggerFactory.GetLogger(ELogger.FILE);
        }

        [HttpGet]
        [Route("api/v1/users/{auth}")]
        public async Task<AccountDto> GetUser(string auth)
        {
            _logger.LogInfo("Retrieving user");

            AccountDto user = await gartaviaService.GetIdentityFromAuth(auth);
            
            // When no account matches the auth value, the status is set to 204 No Content and the
            // body stays empty.
            if (user == null)
            {
                this.Response.StatusCode = StatusCodes.Status204NoContent;
            }

            return user;
        }
    }
}
