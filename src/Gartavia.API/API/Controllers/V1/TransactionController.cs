/*
 * Exposes HTTP endpoints that turn a player's request into a token transaction and push it to that
 * player, plus one endpoint that looks a transaction up by hash. Every endpoint runs the same
 * gates in the same order. First it validates the body fields. Then it confirms the initialization
 * service reports ready, and reads the bearer key from the Authorization header to match against
 * the stored key. For the write endpoints it then resolves the player's wallet from the Auth
 * value. Only after these does the transaction service build a transaction, and the platform
 * service then notifies the player by user id. Each failure sets an HTTP status on the live
 * response and returns a Response body whose Success stays false.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Gartavia.Services.Interface;
using Gartavia.Models.Enums;
using Gartavia.Models.DTO;
using System.Transactions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Headers;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Models;
using Gartavia.Utilities.Interface;
using Gartavia.WebApi.Controllers.Gartavia.Models;

namespace Gartavia.API.Controllers.V1
{
    /// <summary>
    /// ASP.NET Core creates an instance per request and injects the services through the
    /// constructor; the endpoints only read these fields afterwards.
    /// </summary>
    public class TransactionController : ControllerBase
    {
        private readonly IConfiguration configuration;

        ///<summary> The <see cref="ITransactionService"/> service has methods for managing transactions.</summary>
        public readonly ITransactionService transactionService = null;

        ///<summary> The <see cref="IGartaviaService"/> service has methods for managing platform services.</summary>
        public readonly IGartaviaService gartaviaService;

        ///<summary> The <see cref="IInitializationService" /> service has methods for initializing license for the <see cref="TransactionController"/>.</summary>
        public readonly IInitializationService initializationService;

        ///<summary> The <see cref="IGartaviaLogger" /> service logs the processes of the transaction endpoints.</summary>
        private static IGartaviaLogger _logger;

        /// <summary>
        /// All four services come from the dependency injection container, so the null initializer
        /// on transactionService is always replaced here before any endpoint runs.
        /// </summary>
        public TransactionController(
            ITransactionService transactionService,
            IInitializationService initializationService,
            IGartaviaService gartaviaService,
            IConfiguration configuration)
        {
            this.transactionService = transactionService;
            this.configuration = configuration;
            this.gartaviaService = gartaviaService;
            this.initializationService = initializationService;

            // The logger is static, so every instance shares one field; each construction assigns
            // the Seq logger from the factory again, and all endpoints write through it.
            _logger = LoggerFactory.GetLogger(ELogger.Seq);
        }

        /// <summary>
        /// Airdrop an amount to the user's account.
        /// </summary>
        /// <param name="airdropRequestViewModel">Require airdrop/tranfer request containing token and auth.</param>
        /// <returns>Response with current account data.</returns>
        [HttpPost]
        [Route("api/v1/transactions/airdrop")]
        public async Task<Response> AirdropToken(AirdropRequestViewModel airdropRequestViewModel)
        {
            // Logged before any validation, so the amount and token id appear in the log even for
            // requests that are rejected a few lines later.
            _logger.LogInfo($"> Received airdrop request of {airdropRequestViewModel.Amount} {airdropRequestViewModel.TokenId}");

            // Starts as a failure; each early return only overwrites Message and the status code,
            // so ViewModel stays null and Success false unless the final success branch runs.
            var response = new Response()
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Amount must be at least 1 here, so 1 passes and 0 fails, while the distribute
            // endpoint uses a greater-than-zero check instead.
            if (string.IsNullOrWhiteSpace(airdropRequestViewModel.TokenId)
                || string.IsNullOrWhiteSpace(airdropRequestViewModel.Auth)
                || airdropRequestViewModel.Amount < 1)
            {
                response.Message = "Error, incomplete parameters. Request rejected.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }

            // Checked before the key, so a service that is not yet initialized answers 400 even to
            // callers that sent no Authorization header.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError(
                    "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.");

                response.Message = "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                return response;
            }

            // An absent header converts to a null string and an empty one to an empty string; both
            // are treated the same and answered with 401.
            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // Takes the second space-separated part of the header, so "Bearer K" yields "K"; a
            // header without a space yields null, which the check below refuses with 401.
            var key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            // The same key value is copied into the transaction request below, so the transaction
            // service receives exactly what passed this check.
            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // get wallet from gartavia identity auth.
            string walletAddress = await gartaviaService.GetGartaviaUserWallet(airdropRequestViewModel.Auth);

            // An empty wallet means the player's Auth did not resolve to an account; this is
            // answered with 403, keeping 401 for the caller's own key.
            if (string.IsNullOrWhiteSpace(walletAddress))
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // Maps the request onto the service DTO: TokenId becomes DeveloperToken, and the
            // resolved wallet, not the raw Auth value, identifies the recipient.
            var transactionRequestDto = new TransactionRequestDto()
            {
                DeveloperToken = airdropRequestViewModel.TokenId,
                DeveloperTokenAmount = airdropRequestViewModel.Amount,
                GamerWalletAddress = walletAddress,
                Key = key
            };

            // A null result means no transaction was produced, and in that case the player is
            // never notified.
            var transactionDto = await transactionService.InitiateAirdropTransaction(transactionRequestDto);

            if (transactionDto is not null)
            {
                // The identity is fetched only once a transaction exists, and its UserId addresses
                // the notification; Auth is resolved twice in this method, once for the wallet and
                // once here.
                var accountDto = await gartaviaService.GetIdentityFromAuth(airdropRequestViewModel.Auth);

                _logger.LogInfo($">Sending payload to user...");

                // Notifies the player with the original token id and amount; a false result, also
                // for an identity that was not found, returns 400 with the incomplete-parameters
                // message after the transaction was already initiated above.
                var notificationSent = await gartaviaService.SendGartaviaAirdrop(accountDto?.UserId, airdropRequestViewModel.TokenId, airdropRequestViewModel.Amount);

                if (!notificationSent)
                {
                    Response.StatusCode = StatusCodes.Status400BadRequest;
                    response.Message = "Error, incomplete parameters. Request rejected.";
                    return response;
                }

                _logger.LogSuccess($"> Airdrop Successful");

                // The payload is cleared so the caller receives the transaction details without
                // it.
                transactionDto.Payload = null;
                response.ViewModel = transactionDto;
                response.Message = "Airdrop Successful. You can track the status of this transaction using the hash.";
                response.Success = true;
            }
            else
            {
                // The response keeps its default failure message and Success false, and no status
                // code is set on this path.
                _logger.LogError("Notification failed");
            }

            return response;
        }

        /// <summary>
        /// Distribute an amount to a user.
        /// </summary>
        /// <param name="airdropRequestViewModel">Require airdrop/tranfer request containing token and auth.</param>
        /// <returns>Response with current account data.</returns>
        [HttpPost]
        [Route("api/v1/transactions/distribute")]
        public async Task<Response> DistributeToken(AirdropRequestViewModel airdropRequestViewModel)
        {
            _logger.LogInfo($"> Received distribute request of {airdropRequestViewModel.Amount} {airdropRequestViewModel.TokenId} ");

            var response = new Response()
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Amount here only needs to be above zero, unlike the at-least-one rule of the airdrop
            // endpoint.
            if (string.IsNullOrWhiteSpace(airdropRequestViewModel.TokenId)
                || string.IsNullOrWhiteSpace(airdropRequestViewModel.Auth)
                || airdropRequestViewModel.Amount <= 0)
            {
                response.Message = "Error, incomplete parameters. Request rejected.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                _logger.LogError("Error, incomplete parameters. Request rejected.");

                return response;
            }

            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError(
                    "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.");

                response.Message = "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                return response;
            }

            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // Same parsing as the other endpoints: "Bearer K" yields "K", which is then checked
            // and passed on as the request Key.
            var accessToken = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            if (!initializationService.CheckIfCorrectBearer(accessToken))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // get wallet from gartavia identity auth.
            string walletAddress = await gartaviaService.GetGartaviaUserWallet(airdropRequestViewModel.Auth);

            if (string.IsNullOrWhiteSpace(walletAddress))
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // DeveloperToken starts as the requested token id and is replaced below with the id
            // returned by the token lookup.
            var transactionRequestDto = new TransactionRequestDto()
            {
                DeveloperToken = airdropRequestViewModel.TokenId,
                DeveloperTokenAmount = airdropRequestViewModel.Amount,
                GamerWalletAddress = walletAddress,
                Key = accessToken
            };

            _logger.LogInfo($">Sending payload to user...");

            // Both lookups run before any transaction is created, so a missing identity or token
            // stops the request before the transaction service is called.
            var accountDto = await gartaviaService.GetIdentityFromAuth(airdropRequestViewModel.Auth);
            var tokenDto = await gartaviaService.GetGartaviaTokenAsync(airdropRequestViewModel.TokenId);

            if (accountDto is null || tokenDto is null)
            {
                // This path returns a null body with status 204 rather than a Response object, so
                // callers must handle an empty reply.
                Response.StatusCode = StatusCodes.Status204NoContent;
                return null;
            }

            // Uses the token id as the platform lookup reports it, and the claim transaction is
            // built from that value.
            transactionRequestDto.DeveloperToken = tokenDto.TokenId;

            // Unlike the airdrop, this builds a claim transaction whose payload is forwarded to
            // the player in the notification below.
            var transactionDto = await transactionService.InitiateClaimTransaction(transactionRequestDto);

            if (transactionDto is not null)
            {
                // Passes the token's symbol, fixed values and the payload along with the requested
                // amount in the last argument; the success log is written before the notification
                // result is checked.
                var notificationSent = await gartaviaService.SendGartaviaABT(accountDto.UserId, tokenDto.Symbol, "XPX", transactionDto.Payload, 1, airdropRequestViewModel.Amount);

                _logger.LogSuccess(
                    $"> Distribute Requested");

                if (!notificationSent)
                {
                    Response.StatusCode = StatusCodes.Status400BadRequest;
                    response.Message = "Error, incomplete parameters. Request rejected.";

                    return response;
                }

                // Set explicitly on success; in this endpoint the returned DTO still carries its
                // payload in the response.
                Response.StatusCode = StatusCodes.Status200OK;

                response.ViewModel = transactionDto;
                response.Message = "Success! Distribute request sent to user. You can track the status of this transaction using the hash.";
                response.Success = true;
            }
            else
            {
                _logger.LogError("> Request rejected.");

                // A failed claim initiation returns a null body with 400, so the caller gets no
                // message text.
                Response.StatusCode = StatusCodes.Status400BadRequest;
                return null;
            }

            return response;
        }

        /// <summary>
        /// Exchange an amount to another amount.
        /// </summary>
        /// <param name="transactionRequestViewModel">Require exchange request containing token and auth.</param>
        /// <returns>Response with current account data.</returns>
        [HttpPost]
        [Route("api/v1/transactions/exchange")]
        public async Task<Response> ExchangeToken(TransactionRequestViewModel transactionRequestViewModel)
        {
            // Logs both sides of the exchange before validation, so rejected requests are still
            // recorded with their amounts.
            _logger.LogInfo($"> Received exchange request of {transactionRequestViewModel.DeveloperTokenAmount} {transactionRequestViewModel.DeveloperToken} for {transactionRequestViewModel.GamerTokenAmount} {transactionRequestViewModel.GamerToken}");

            var response = new Response()
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Both tokens and Auth are required, and both amounts must be above zero; for example
            // 10 of one token offered for 0 of the other is rejected.
            if (string.IsNullOrWhiteSpace(transactionRequestViewModel.DeveloperToken)
                || string.IsNullOrWhiteSpace(transactionRequestViewModel.GamerToken)
                || string.IsNullOrWhiteSpace(transactionRequestViewModel.Auth)
                || transactionRequestViewModel.DeveloperTokenAmount <= 0
                || transactionRequestViewModel.GamerTokenAmount <= 0)
            {
                response.Message = "Error, incomplete parameters. Request rejected.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }

            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError(
                    "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.");

                response.Message = "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                return response;
            }

            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            var key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // get wallet from gartavia identity auth.
            string walletAddress = await gartaviaService.GetGartaviaUserWallet(transactionRequestViewModel.Auth);

            if (string.IsNullOrWhiteSpace(walletAddress))
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // Both amounts become doubles in the DTO, and the developer side and the gamer side
            // each keep their own token and amount.
            var transactionRequestDto = new TransactionRequestDto()
            {
                DeveloperToken = transactionRequestViewModel.DeveloperToken,
                DeveloperTokenAmount = transactionRequestViewModel.DeveloperTokenAmount,
                GamerWalletAddress = walletAddress,
                GamerToken = transactionRequestViewModel.GamerToken,
                GamerTokenAmount = transactionRequestViewModel.GamerTokenAmount,
                Key = key
            };

            // The receive endpoint uses the same off-chain initiation; this call passes both sides
            // filled in.
            var transactionDto = await transactionService.InitiateOffchainTransaction(transactionRequestDto);

            if (transactionDto is not null)
            {
                var accountDto = await gartaviaService.GetIdentityFromAuth(transactionRequestViewModel.Auth);

                _logger.LogInfo($">Sending payload to user...");

                // The last argument carries the developer-side amount, the same slot that carries
                // the requested amount in the distribute call, and the gamer amount comes just
                // before it.
                var notificationSent = await gartaviaService.SendGartaviaABT(accountDto?.UserId, transactionRequestViewModel.DeveloperToken, transactionRequestViewModel.GamerToken, transactionDto.Payload, transactionRequestViewModel.GamerTokenAmount, transactionRequestViewModel.DeveloperTokenAmount);

                _logger.LogSuccess($"> Exchange Requested");

                if (!notificationSent)
                {
                    Response.StatusCode = StatusCodes.Status400BadRequest;
                    response.Message = "Error, incomplete parameters. Request rejected.";

                    return response;
                }

                // Cleared only after the notification, so the payload reaches the player but is
                // not returned to the calling server.
                transactionDto.Payload = null;

                Response.StatusCode = StatusCodes.Status200OK;

                response.ViewModel = transactionDto;
                response.Message = "Success! Exchange request sent to user.You can track the status of this transaction using the hash.";
                response.Success = true;
            }
            else
            {
                _logger.LogError("> Request rejected.");

                Response.StatusCode = StatusCodes.Status400BadRequest;
                // A failed initiation returns a null body with 400 instead of the prepared
                // Response.
                return null;
            }

            return response;
        }

        /// <summary>
        /// Init transfer request.
        /// </summary>
        /// <param name="transactionRequestViewModel">Require transaction request containing token and auth.</param>
        /// <returns>Response with current account data.</returns>
        [HttpPost]
        [Route("api/v1/transactions/receive")]
        public async Task<Response> ReceiveToken(TransactionRequestViewModel transactionRequestViewModel)
        {
            // Only the gamer side is logged because this request builds a transaction with no
            // developer amount.
            _logger.LogInfo($"> Creating send request of {transactionRequestViewModel.GamerTokenAmount} {transactionRequestViewModel.GamerToken}");

            var response = new Response()
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Only GamerToken, Auth and a GamerTokenAmount of at least 1 are required; the
            // developer token and amount in the body are not checked.
            if (string.IsNullOrWhiteSpace(transactionRequestViewModel.GamerToken)
                || string.IsNullOrWhiteSpace(transactionRequestViewModel.Auth)
                || transactionRequestViewModel.GamerTokenAmount < 1)
            {
                response.Message = "Error, incomplete parameters. Request rejected.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError(
                    "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.");

                response.Message = "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                return response;
            }

            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            var key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // get wallet from gartavia identity auth.
            string walletAddress = await gartaviaService.GetGartaviaUserWallet(transactionRequestViewModel.Auth);

            if (string.IsNullOrWhiteSpace(walletAddress))
            {
                _logger.LogError("Error, gamer auth is expired or does not exist. Request rejected.");

                response.Message = "Error, gamer auth is expired or does not exist. Request rejected.";
                Response.StatusCode = StatusCodes.Status403Forbidden;
                return response;
            }

            // Both token fields carry the gamer token and DeveloperTokenAmount is 0, so for 5 of
            // token T the DTO holds DeveloperToken T with 0 and GamerToken T with 5.
            var transactionRequestDto = new TransactionRequestDto()
            {
                DeveloperToken = transactionRequestViewModel.GamerToken,
                DeveloperTokenAmount = 0,
                GamerWalletAddress = walletAddress,
                GamerToken = transactionRequestViewModel.GamerToken,
                GamerTokenAmount = transactionRequestViewModel.GamerTokenAmount,
                Key = key
            };

            var transactionDto = await transactionService.InitiateOffchainTransaction(transactionRequestDto);

            if (transactionDto is not null)
            {
                var account = await gartaviaService.GetIdentityFromAuth(transactionRequestViewModel.Auth);

                _logger.LogInfo($">Sending payload to user...");

                // Like the DTO above, the notification takes DeveloperToken and
                // DeveloperTokenAmount from the built request, so the player is told what the
                // transaction holds, whatever the caller sent in those fields.
                var notificationSent = await gartaviaService.SendGartaviaABT(account?.UserId, transactionRequestDto.DeveloperToken, transactionRequestViewModel.GamerToken, transactionDto.Payload, transactionRequestViewModel.GamerTokenAmount, transactionRequestDto.DeveloperTokenAmount);

                _logger.LogSuccess($"> Send Token Requested");

                if (!notificationSent)
                {
                    Response.StatusCode = StatusCodes.Status400BadRequest;
                    response.Message = "Error, incomplete parameters. Request rejected.";

                    return response;
                }

                // The payload is cleared here too, so it goes only to the player and not back to
                // the caller.
                transactionDto.Payload = null;

                response.ViewModel = transactionDto;
                response.Success = true;

                Response.StatusCode = StatusCodes.Status200OK;
                response.Message = "Success! Send transaction requested. You can track the status of this transaction using the hash.";
            }
            else
            {
                _logger.LogError("> Request rejected.");

                Response.StatusCode = StatusCodes.Status400BadRequest;
                return null;
            }

            return response;
        }

        /// <summary>
        /// Get transaction information from the network.
        /// </summary>
        /// <param name="hash">Transaction hash.</param>
        /// <returns>Current transaction details.</returns>
        [HttpGet]
        [Route("api/v1/transactions/{hash}")]
        public async Task<Response> GetTransaction(string hash)
        {
            _logger.LogInfo("> Retrieving transaction information for " + hash);

            var response = new Response()
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            // Route binding fills hash from the URL segment; whitespace-only values are rejected
            // before any service is called.
            if (string.IsNullOrWhiteSpace(hash))
            {
                response.Message = "Error, incomplete parameters. Request rejected.";
                Response.StatusCode = StatusCodes.Status400BadRequest;

                _logger.LogError("Error, incomplete parameters. Request rejected.");
                return response;
            }

            // This read-only endpoint keeps the same initialization and key gates as the write
            // endpoints but needs no player Auth.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogError(
                    "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.");

                Response.StatusCode = StatusCodes.Status400BadRequest;
                response.Message = "Error, autosigner not initialized yet. Please open a browser and access the base url of your server.";

                return response;
            }

            if (string.IsNullOrWhiteSpace(Request.Headers["Authorization"]))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            var key = Request.Headers["Authorization"].ToString().Split(" ").ElementAtOrDefault(1);

            if (!initializationService.CheckIfCorrectBearer(key))
            {
                Response.StatusCode = StatusCodes.Status401Unauthorized;
                response.Message = "Error, not authorized. Request rejected.";

                _logger.LogError("Error, not authorized. Request rejected.");
                return response;
            }

            // The lookup uses the hash alone; no wallet or player value is passed, so any
            // transaction known to the service can be read with a valid key.
            var transactionDto = await transactionService.GetTransactionAsync(hash);

            if (transactionDto is not null)
            {
                response.ViewModel = transactionDto;
                response.Success = true;
                response.Message = "Transaction found!";
            }
            else
            {
                // A missing transaction is reported as an unconfirmed placeholder holding the
                // requested hash and status "wait", so a caller can keep polling until the lookup
                // returns a result.
                transactionDto = new()
                {
                    Group = EState.Unconfirmed.ToString(),
                    Status = "wait",
                    Hash = hash
                };

                response.ViewModel = transactionDto;
                response.Message = "Transaction does not exist, or is not yet signed by recepient.";

                // Returns 200 with Success still false, so callers must read Success or Group
                // rather than the status code to tell a pending transaction from a found one.
                Response.StatusCode = StatusCodes.Status200OK;

                _logger.LogError("Not found.");
                return response;
            }

            // A found transaction returns here with Success true and the framework's default
            // status, since no status code is set on this path.
            return response;
        }
    }
}
