/*
 * Handles POST requests to v1/games/{gameId} with one action that writes a cyan line to the
 * console and answers with a fixed failure Response. The transaction service and configuration are
 * injected through the constructor and kept in fields.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using Gartavia.Services.Interface;
using Gartavia.WebApi.Controllers.Gartavia.Models;

namespace Gartavia.API.Controllers.V1
{
    public class GameController : ControllerBase
    {
        private readonly IConfiguration configuration;
        public readonly ITransactionService transactionService = null;

        public GameController(ITransactionService transactionService, IConfiguration configuration)
        {
            this.transactionService = transactionService;
            this.configuration = configuration;
        }

        [HttpPost]
        [Route("v1/games/{gameId}")]
        public async Task<Response> GetGame(String gameId)
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("> Retrieving list of games");
            Console.ResetColor();

            // Whatever gameId holds, the action returns this envelope with Success false and a
            // null ViewModel. The HTTP status keeps its default, so callers can see the failure
            // only in the body.
            Response response = new Response
            {
                ViewModel = null,
                Message = "Error, something went wrong!",
                Success = false
            };

            return response;
        }
    }
}
