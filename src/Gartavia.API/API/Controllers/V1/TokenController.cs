/*
 * Serves three GET endpoints under api/v1 that return token details, either by token id alone or
 * from the wallet of a player named by an access key in the route. Every action runs the same
 * gates in order: validate route values, require that initializationService reports the service
 * initialized, require an Authorization header, and check the bearer key it carries. Only then is
 * gartaviaService asked for data. The two user endpoints first turn the access key into a wallet
 * address and then query that wallet. Results are wrapped in a Response whose ViewModel, Message
 * and Success the caller reads, and a missing token yields status 204 with no body.
 */
#region Libraries

#region Stock

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Gartavia.Models.DTO;
using Gartavia.Services;
using Gartavia.Services.Interface;
using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Models;
using Gartavia.WebApi.Controllers.Gartavia.Models;
#endregion Stock

#endregion Libraries

namespace Gartavia.API.Controllers.V1
{
    /// <summary>
    /// Controller Class for Token
    /// </summary>
    public class TokenController : ControllerBase
    {
        #region members
        public readonly ITransactionService transactionService;
        /// <summary>
        /// Supplies every data lookup: wallet resolution from an access key, and token queries by
        /// id, by id within a wallet, or as a wallet's full list.
        /// </summary>
        public readonly IGartaviaService gartaviaService;
        private readonly IConfiguration configuration;
        /// <summary>
        /// Static, so all controller instances share one logger, and each constructor call assigns
        /// it again.
        /// </summary>
        private static IGartaviaLogger _logger;
        /// <summary>
        /// Gates every action twice: CheckIfInitialized runs before any header is read, and
        /// CheckIfCorrectBearer validates the extracted key.
        /// </summary>
        public readonly IInitializationService initializationService;

        #endregion

        #region Constructors
        /// <summary>
        /// The dependencies arrive through ASP.NET Core dependency injection for each request; only
        /// the logger is not injected and comes from LoggerFactory as a console logger.
        /// </summary>
        public TokenController(ITransactionService transactionService,
            IInitializationService initializationService,
            IGartaviaService gartaviaService,
            IConfiguration configuration)
        {
            this.transactionService = transactionService;
            this.initializationService = initializationService;
            this.configuration = configuration;
            this.gartaviaService = gartaviaService;
            _logger = LoggerFactory.GetLogger(ELogger.Console);
        }
        #endregion Constructors

        #region Methods

        /// <summary>                                                                                                                    
        /// Get metadata about a specific token using the tokenId                                                                        
        /// </summary>                                                                                                                   
        /// <param name="tokenId"></param>                                                                                               
        /// <returns></returns>                                                                                                          
        [HttpGet]
        [Route("api/v1/tokens/{tokenId}")]
        public async Task<Response> GetTokenFromId(string tokenId)
        {
            // A null or empty tokenId ends the request with 400 and no body, before anything is
            // logged; a whitespace-only id passes this check and reaches the lookup.
            if (string.IsNullOrEmpty(tokenId))
            {
                Response.StatusCode = StatusCodes.Status400BadRequest;
                _logger.LogError("Empty request");
                return null;
            }

            _logger.LogInfo($"> Retrieving {tokenId}");

            // Starts as a failure so each rejecting branch only has to replace Message; Success
            // becomes true only on the found path.
            Response response = new Response
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Initialization is checked before authorization, so while the service is
            // uninitialized even a caller without a valid key gets 400 with an empty body.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError("Not initialized yet!");
                Response.StatusCode = StatusCodes.Status400BadRequest;
                return null;
            }

            // handle if no Authentication header is sent
            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                // A missing, empty or whitespace header gets 401 with the rejection message in the
                // body.
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // take out the bearer substring
            string key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            // check if the sent key is correct
            if (!initializationService.CheckIfCorrectBearer(key))
            {
                // The key checked is the piece after the first space of the header, up to any next
                // space, so "Bearer abc123" yields "abc123".
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // The token is looked up by id alone, with no player or wallet involved.
            TokenDto token = await gartaviaService.GetGartaviaTokenAsync(tokenId);

            // A null result gives 204 and a null return, so the Message set here never reaches the
            // caller.
            if (token == null)
            {
                response.Message = "No token found";
                Response.StatusCode = StatusCodes.Status204NoContent;
                Console.WriteLine("> Request failed");
                return null;
            }

            // Only this path fills ViewModel and sets Success, so a non-null body with Success
            // true always carries a token.
            response.ViewModel = token;
            response.Success = true;
            _logger.LogSuccess("Token retrieved!");
            response.Message = "Token retrieved!";

            return response;
        }

        /// <summary>                                                                                                                          
        /// Get the tokenId of user using its auth key                                                                                         
        /// </summary>                                                                                                                         
        /// <param name="auth">User's auth key</param>                                                                                         
        /// <param name="tokenId">Token Id of the token to retrieve</param>                                                                    
        /// <returns></returns>                                                                                                                
        [HttpGet]
        [Route("api/v1/users/{auth}/tokens/{tokenId}")]
        public async Task<Response> GetTokenFromUser(string auth, string tokenId)
        {
            // The id is logged before it is validated, so a missing value is logged as blank.
            _logger.LogInfo($"Retrieving number of {tokenId} from user");

            Response response = new Response
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Both route values must hold non-whitespace text; a failure returns 400 with a
            // message body, unlike GetTokenFromId, which answers a bad id with no body.
            if (string.IsNullOrWhiteSpace(auth) || string.IsNullOrWhiteSpace(tokenId))
            {
                Response.StatusCode = StatusCodes.Status400BadRequest;
                response.Message = "Error, incomplete parameters. Request rejected.";
                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }

            // The same initialization gate as GetTokenFromId, checked here after parameter
            // validation.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError("Not initialized yet!");
                Response.StatusCode = StatusCodes.Status400BadRequest;
                return null;
            }

            // handle if no Authentication header is sent
            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // take out the bearer substring
            string key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            // check if the sent key is correct
            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // The auth route value is the player's access key, not the bearer key;
            // GetGartaviaUserWallet resolves it to the address of the wallet that holds the player's
            // tokens.
            string walletAddress = await gartaviaService.GetGartaviaUserWallet(auth);

            // Only null counts as unknown here, and the player is refused with 403 while the
            // bearer key was accepted.
            if (walletAddress == null)
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // The lookup is scoped to the player's wallet by passing both the token id and the
            // resolved address.
            TokenDto token = await gartaviaService.GetGartaviaTokenFromWalletAsync(tokenId, walletAddress);

            // Not found gives 204 and a null body, the same as in GetTokenFromId.
            if (token == null)
            {
                Response.StatusCode = StatusCodes.Status204NoContent;
                Console.WriteLine("> Request failed");
                return null;
            }

            // The filled Response is the only success shape, with the token in ViewModel and
            // Success true.
            response.ViewModel = token;
            response.Success = true;
            _logger.LogSuccess(">Token retrieved!");
            response.Message = "Token retrieved!";

            return response;
        }

        /// <summary>
        /// Get list of tokens registered in user wallet
        /// </summary>
        /// <param name="auth">User's auth key</param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/v1/users/{auth}/tokens")]
        public async Task<Response> GetTokensList(string auth)
        {
            // Built before validation so the 400 branch below can return it with a message.
            Response response = new Response
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // The access key is the only route value and must be non-whitespace.
            if (string.IsNullOrWhiteSpace(auth))
            {
                Response.StatusCode = StatusCodes.Status400BadRequest;
                response.Message = "Error, incomplete parameters. Request rejected.";
                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }

            // Initialization is checked after the parameter, so a missing key gets 400 with a body
            // before this empty-body 400 can occur.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError("Not initialized yet!");
                Response.StatusCode = StatusCodes.Status400BadRequest;
                return null;
            }

            // Logged only after the parameter and initialization checks pass, unlike
            // GetTokenFromUser, which logs on entry.
            _logger.LogInfo("Retrieving tokens of user");

            // handle if no Authentication header is sent
            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // take out the bearer substring
            string key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            // check if the sent key is correct
            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";
                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            string walletAddress = await gartaviaService.GetGartaviaUserWallet(auth);

            // This branch also rejects a whitespace-only address, and answers 403 like
            // GetTokenFromUser.
            if (string.IsNullOrWhiteSpace(walletAddress))
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // Only null counts as none found; an empty list passes the check below and is returned
            // as a success with no items in ViewModel.
            List<TokenDto> tokens = await gartaviaService.GetGartaviaTokenListAsync(walletAddress);

            // A null list gives 204 and a null body, matching the single-token endpoints.
            if (tokens == null)
            {
                Response.StatusCode = StatusCodes.Status204NoContent;
                _logger.LogError("No tokens found.");
                return null;
            }

            // ViewModel holds the whole list here, where the other endpoints put a single token.
            response.ViewModel = tokens;
            response.Success = true;
            _logger.LogSuccess("Tokens retrieved!");
            response.Message = "Tokens retrieved!";

            return response;
        }
        #endregion Methods
    }
}
