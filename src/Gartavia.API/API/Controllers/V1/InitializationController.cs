/*
 * Runs the one-time server setup and later lets an authorized caller switch the blockchain node.
 * GET on the root serves an HTML form from IInitializationService while the service reports it is
 * not initialized. POST on the root takes the form's privateKey, salt and node, calls Initialize,
 * and returns an HTML page built from the result. After setup, both root routes answer 403 and
 * PATCH api/v1/nodes/{node} becomes usable, provided the Authorization header carries a key the
 * service accepts. Every reply is a text/html ContentResult, and each construction replaces the
 * static logger.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using Gartavia.Models.Enums;
using Gartavia.Services.Interface;
using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Models;
using Gartavia.WebApi.Controllers.Gartavia.Models;

namespace Gartavia.API.Controllers.V1
{
    public class InitializationController : ControllerBase
    {
        private readonly IConfiguration configuration;
        private readonly IInitializationService initializationService;
        public readonly ITransactionService transactionService = null;
        private static IGartaviaLogger _logger;

        public InitializationController(ITransactionService transactionService, IInitializationService initializationService, IConfiguration configuration)
        {
            this.transactionService = transactionService;
            this.initializationService = initializationService;
            this.configuration = configuration;
            _logger = LoggerFactory.GetLogger(ELogger.FILE);
        }

        [HttpGet]
        [Route("")]
        public async Task<ContentResult> GetInitializeForm()
        {
            string content = "";

            // The state is read from the service on every request, so the form keeps being served
            // until Initialize succeeds. After that, the same GET returns 403 with a plain
            // message.
            if (!initializationService.CheckIfInitialized())
            {
                _logger.LogInfo("Received initialization request");
                content = initializationService.GenerateInitializationPage();
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = content
                };
            }
            else
            {
                _logger.LogError("Already initialized!");
                this.Response.StatusCode = StatusCodes.Status403Forbidden;
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = "Already initialized!"
                };
            }
        }

        /// <summary>
        /// The checks run in this order: initialization (400 if missing), node name (400), header
        /// presence (401), then key validity (403). The node is switched only after all of them
        /// pass. For example, PATCH api/v1/nodes/mainnet with "Authorization: Bearer k" splits the
        /// header into ["Bearer","k"], checks k, and then switches to ENode.Mainnet.
        /// </summary>
        [HttpPatch]
        [Route("api/v1/nodes/{node}")]
        public async Task<ContentResult> SwitchNodes(string node)
        {
            if (initializationService.CheckIfInitialized())
            {
                // string.Equals here is ordinal and case-sensitive, so "Mainnet" or "TESTNET" gets
                // 400.
                if ((!string.Equals(node, "staging1"))
                    && (!string.Equals(node, "staging2"))
                    && (!string.Equals(node, "testnet"))
                    && (!string.Equals(node, "mainnet")))
                {
                    this.Response.StatusCode = StatusCodes.Status400BadRequest;
                    _logger.LogError("This node is not supported. Please use \"testnet\" or \"mainnet\"");
                    return new ContentResult
                    {
                        ContentType = "text/html",
                        Content = "This node is not supported. Please use \"testnet\" or \"mainnet\""
                    };
                }

                // A missing or blank header gives an empty array and therefore 401. Split(" ")
                // keeps empty entries, so "Bearer  k" with two spaces gives ["Bearer", "", "k"],
                // and the key read below is the empty string. Only the second token is used, and
                // the first is taken as it stands.
                string[] authParts = string.IsNullOrWhiteSpace(Request.Headers["Authorization"]) ? new string[0] : Request.Headers["Authorization"].ToString().Split(" ");
                if (authParts.Length < 2)
                {
                    this.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    _logger.LogError("Error, not authorized. Request rejected.");
                    return new ContentResult
                    {
                        ContentType = "text/html",
                        Content = "Error, not authorized. Request rejected."
                    };
                }

                string key = authParts[1];
                if (!initializationService.CheckIfCorrectBearer(key))
                {
                    this.Response.StatusCode = StatusCodes.Status403Forbidden;
                    _logger.LogError("Error, not authorized. Request rejected.");
                    return new ContentResult
                    {
                        ContentType = "text/html",
                        Content = "Error, not authorized. Request rejected."
                    };
                }

                ENode eNode = ENode.Testnet;

                // This maps the validated name to ENode. The name check above admits only these
                // four strings, so the default branch is just a Testnet fallback.
                switch (node)
                {
                    case "staging1":
                        eNode = ENode.Staging1;
                        break;
                    case "staging2":
                        eNode = ENode.Staging2;
                        break;
                    case "testnet":
                        eNode = ENode.Testnet;
                        break;
                    case "mainnet":
                        eNode = ENode.Mainnet;
                        break;
                    default:
                        eNode = ENode.Testnet;
                        break;
                }

                // IInitializationService is registered as a singleton in Startup, so whatever
                // state SwitchNode changes is shared by every later request.
                initializationService.SwitchNode(eNode);

                this.Response.StatusCode = StatusCodes.Status200OK;
                _logger.LogSuccess($"You are now using {eNode.ToString()} node");
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = $"You are now using {eNode.ToString()} node"
                };
            }
            else
            {
                _logger.LogError("Not initialized yet!");
                this.Response.StatusCode = StatusCodes.Status400BadRequest;
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = "error. not initialized."
                };
            }
        }

        /// <summary>
        /// node defaults to "testnet" when the form omits it. salt goes to Initialize without any
        /// check here, including when it is null.
        /// </summary>
        [HttpPost]
        [Route("")]
        public async Task<ContentResult> InitializeServer([FromForm(Name = "privateKey")] string privateKey, [FromForm(Name = "salt")] string salt, [FromForm(Name = "node")] string node = "testnet")
        {
            // This re-check stops a second POST from running Initialize again. The reply is a 403
            // with no logger entry.
            var isInitialized = initializationService.CheckIfInitialized();
            if(isInitialized)
            {
                this.Response.StatusCode = StatusCodes.Status403Forbidden;
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = $"Already initialized!"
                };
            }

            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("> Generating auth token.");
            Console.ResetColor();

            // Only the length is checked. A null or 63-character value gets 400, while any
            // 64-character string, hex or not, goes on to Initialize.
            if (privateKey == null || privateKey.Length != 64)
            {
                this.Response.StatusCode = StatusCodes.Status400BadRequest;
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("> Does not look like a private key. Please run initializer again.");
                Console.ResetColor();

                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = $"Does not look like a private key. Please run initializer again."
                };
            }

            ENode eNode = ENode.Testnet;

            // Unlike SwitchNodes, an unknown name is not rejected here. The default branch leaves
            // eNode at Testnet, so node "foo" initializes on Testnet.
            switch (node)
            {
                case "staging1":
                    eNode = ENode.Staging1;
                    break;
                case "staging2":
                    eNode = ENode.Staging2;
                    break;
                case "testnet":
                    eNode = ENode.Testnet;
                    break;
                case "mainnet":
                    eNode = ENode.Mainnet;
                    break;
                default:
                    break;
            }

            // A non-blank result counts as success and is handed to GenerateKeyPage to build the
            // returned HTML. A null, empty or whitespace result gives 400 with a retry message.
            string result = initializationService.Initialize(privateKey, salt, eNode);
            string content = "";
            if(!string.IsNullOrWhiteSpace(result))
            {
                content = initializationService.GenerateKeyPage(result);
                
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("> Autosigner Initialized!");
                Console.ResetColor();
            }
            else
            {
                this.Response.StatusCode = StatusCodes.Status400BadRequest;
                return new ContentResult
                {
                    ContentType = "text/html",
                    Content = $"We ran into some trouble initializing. Please try again, or reach out to the team if this persists."
                };
            }
            return new ContentResult
            {
                ContentType = "text/html",
                Content = content
            };
        }
    }
}
