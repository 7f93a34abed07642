/*
 * Wraps a remote HTTP API for token lookups, wallet and user lookups, airdrops and token
 * exchanges. Every public method builds a fresh RestSharp client on the base address that
 * GetActiveAPI picks for the node reported by the initialization service, so switching nodes
 * changes the target of the next call. Each method logs its progress and turns both unsuccessful
 * responses and thrown exceptions into a null or false result rather than propagating them.
 * GetActiveBlob supplies the storage base used to build profile picture addresses. No method
 * relies on another having been called first, beyond the injected services being present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Gartavia.Core.Crypto;
using Gartavia.Core.Interface;
using Gartavia.Models.Blockchain;
using Gartavia.Models.Content;
using Gartavia.Models.DTO;
using Gartavia.Services.Interface;
using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Models;
using Microsoft.Extensions.Configuration;
using RestSharp;
using Gartavia.Models.Enums;


namespace Gartavia.Services
{
    /// <summary>
    /// This class handles all our Token functions
    /// </summary>
    public class GartaviaService : IGartaviaService
    {
        private readonly IProximaxBlockchainPortal blockchainPortal;
        private readonly ITransactionService transactionService;
        /// <summary>
        /// Static, so all instances share one logger and each constructor call replaces it with a
        /// fresh NLog logger.
        /// </summary>
        private static IGartaviaLogger _logger;
        private readonly IConfiguration configuration;
        private readonly ICryptographyService cryptographyService;
        private readonly IInitializationService initializationService;
        private static bool isInitialized = false;
        public GartaviaService(
            ITransactionService transactionService,
            IInitializationService initializationService,
            IProximaxBlockchainPortal blockchainPortal,
            IConfiguration configuration)
        {
            this.configuration = configuration;
            this.blockchainPortal = blockchainPortal;
            // The cryptography service is created here rather than taken from the container.
            this.cryptographyService = new CryptographyService();
            this.initializationService = initializationService;
            _logger = LoggerFactory.GetLogger(ELogger.NLog);
        }

        /// <summary>
        /// Maps the active node to the API base address in configuration; for example, Staging2
        /// reads the "Staging2IP" key.
        /// </summary>
        private string GetActiveAPI()
        {
            // Read on every call rather than cached, so a node switch affects the next request
            // without rebuilding the service.
            ENode node = initializationService.GetActiveNode();
            // TestnetIP is both the starting value and the default branch, so any node value
            // without its own case falls back to the test network.
            string api = configuration["TestnetIP"];
            switch (node)
            {
                case ENode.Staging1:
                    api = configuration["Staging1IP"];
                    break;

                case ENode.Staging2:
                    api = configuration["Staging2IP"];
                    break;

                case ENode.Testnet:
                    api = configuration["TestnetIP"];
                    break;

                case ENode.Mainnet:
                    api = configuration["MainnetIP"];
                    break;

                default:
                    api = configuration["TestnetIP"];
                    break;
            }
            return api;
        }

        /// <summary>
        /// Maps the active node to a storage base address used for user files.
        /// </summary>
        private string GetActiveBlob()
        {
            ENode node = initializationService.GetActiveNode();
            string blob = configuration["TestnetIP"];
            // Staging1, Staging2 and Testnet all share StagingStorageURL, while Mainnet and any
            // unlisted node use MainnetStorageURL, so only the assignments inside the switch
            // decide the result.
            switch (node)
            {
                case ENode.Staging1:
                    blob = configuration["StagingStorageURL"];
                    break;

                case ENode.Staging2:
                    blob = configuration["StagingStorageURL"];
                    break;

                case ENode.Testnet:
                    blob = configuration["StagingStorageURL"];
                    break;

                case ENode.Mainnet:
                default:
                    blob = configuration["MainnetStorageURL"];
                    break;
            }
            return blob;
        }




        /// <summary>
        /// This function gets the information of a token
        /// </summary>
        /// <param name="tokenId">Token identity</param>
        /// <returns></returns>
        public async Task<TokenDto> GetGartaviaTokenAsync(string tokenId)
        {
            _logger.LogInfo($" Retreiving token information for {tokenId}");
            TokenDto tokenDto = null;
            try
            {
                // A new client is made per call so it always targets the base address of the node
                // active at that moment.
                var client = new RestClient(GetActiveAPI());
                var request = new RestRequest("tokens/"+tokenId);
                request.Method = Method.GET;
                var response = await client.ExecuteAsync<TokenDto>(request);
                // Stricter than the other lookups: a success code other than 200, such as 204,
                // also yields null here.
                if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                {
                    tokenDto = response.Data;
                    _logger.LogSuccess($" {tokenId} found!");
                    _logger.LogData($"{tokenDto}");
                }
                else
                {
                    tokenDto = null;
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                }
            }
            catch(Exception e)
            {
                _logger.LogError($"{e}");
                // Exceptions and failed responses both end in null, so callers cannot tell "not
                // found" from a transport error by the result alone.
                return null;
            }
            return tokenDto;
        }

        /// <summary>
        /// This function gets the list of tokens of a user
        /// </summary>
        /// <param name="walletAddress">Wallet address</param>
        /// <returns></returns>
        public async Task<List<TokenDto>> GetGartaviaTokenListAsync(string walletAddress)
        {
            _logger.LogInfo($" Retreiving token list");
            List<TokenDto> tokenDtos = null;
            try
            {
                var client = new RestClient(GetActiveAPI());
                // The wallet address is put into the path as given, producing for example
                // "wallets/W1/tokens".
                var request = new RestRequest($"wallets/{walletAddress}/tokens");
                request.Method = Method.GET;
                var response = await client.ExecuteAsync<List<TokenDto>>(request);
                // Any success status is accepted; the deserialized list may itself be null if the
                // body could not be mapped.
                if (response.IsSuccessful)
                {
                    tokenDtos = response.Data;
                    _logger.LogSuccess($" Token list found!");
                }
                else
                {
                    tokenDtos = null;
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return null;
            }
            return tokenDtos;
        }


        /// <summary>
        /// This function gets the information of a token in a wallet
        /// </summary>
        /// <param name="tokenId">Token identity</param>
        /// <param name="walletAddress">Wallet address</param>
        /// <returns></returns>
        public async Task<TokenDto> GetGartaviaTokenFromWalletAsync(string tokenId, string walletAddress)
        {
            _logger.LogInfo($" Retreiving token information for {tokenId}");
            TokenDto tokenDto = null;
            try
            {
                var client = new RestClient(GetActiveAPI());
                // Asks for one token within one wallet, for example "wallets/W1/tokens/T1".
                var request = new RestRequest($"wallets/{walletAddress}/tokens/{tokenId}");
                request.Method = Method.GET;
                var response = await client.ExecuteAsync<TokenDto>(request);
                if (response.IsSuccessful)
                {
                    tokenDto = response.Data;
                    _logger.LogSuccess($" {tokenId} found!");
                    _logger.LogData($"{tokenDto}");
                }
                else
                {
                    tokenDto = null;
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return null;
            }
            return tokenDto;
        }

        /// <summary>
        /// This function gets the wallet address of a user
        /// </summary>
        /// <param name="auth">User API key</param>
        /// <returns></returns>
        public async Task<string> GetGartaviaUserWallet(string auth)
        {
            _logger.LogInfo($" Retreiving wallet information");
            string walletAddress = null;
            try
            {
                var client = new RestClient(GetActiveAPI());
                // The API key itself forms part of the path, so the server resolves it to a public
                // key that is returned as the wallet address.
                var request = new RestRequest($"/apikeys/{auth}/publickey");
                request.Method = Method.GET;
                // The body is deserialized straight into a string, so the response content decides
                // what walletAddress holds.
                var response = await client.ExecuteAsync<string>(request);
                if (response.IsSuccessful)
                {
                    walletAddress = response.Data;
                    _logger.LogSuccess($" {walletAddress} found!");
                }
                else
                {
                    walletAddress = null;
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return null;
            }
            return walletAddress;
        }

        /// <summary>
        /// This function gets the user identity
        /// </summary>
        /// <param name="auth">User API key</param>
        /// <returns></returns>
        public async Task<AccountDto> GetIdentityFromAuth(string auth)
        {
            _logger.LogInfo($" Retreiving user");
            AccountDto accountDto = null;
            try
            {
                var client = new RestClient(GetActiveAPI());
                // The API key is resolved to the user account that owns it.
                var request = new RestRequest($"/apikeys/{auth}/user");
                request.Method = Method.GET;
                var response = await client.ExecuteAsync<AccountDto>(request);
                if (response.IsSuccessful)
                {
                    accountDto = response.Data;
                    // Replaces the stored file name with a full address: storage base "B",
                    // username "u1" and picture "p.png" give "Busers/u1/p.png", so the base must
                    // end with a slash; if Data is null this line throws and the catch returns
                    // null.
                    accountDto.ProfilePicture = GetActiveBlob() + "users/" + accountDto.Username + "/" + accountDto.ProfilePicture;
                    _logger.LogSuccess($"User found!");
                }
                else
                {
                    accountDto = null;
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return null;
            }
            return accountDto;
        }





        /// <summary>
        /// This function sends an airdrop to a user.
        /// </summary>
        /// <param name="userId">User identity</param>
        /// <param name="tokenId">Token identity</param>
        /// <param name="amount">Token amount</param>
        /// <returns></returns>
        public async Task<bool> SendGartaviaAirdrop(string userId, string tokenId, double amount)
        {
            _logger.LogInfo($" Sending as transaction");
            bool result = false;
            try
            {
                var client = new RestClient(GetActiveAPI());
                // The airdrop is sent as a POST whose values travel only as query parameters, with
                // no request body.
                var request = new RestRequest("/transactions/receive");
                request.AddQueryParameter("userId", userId);
                request.AddQueryParameter("token", tokenId);
                // Invariant culture keeps the decimal point fixed, so 1.5 is sent as "1.5" even on
                // a machine whose culture writes "1,5".
                request.AddQueryParameter("amount", amount.ToString(CultureInfo.InvariantCulture));
                request.Method = Method.POST;
                // The response body is not inspected; only the success flag decides the boolean
                // result.
                var response = await client.ExecuteAsync<object>(request);
                if (response.IsSuccessful)
                {
                    result = true;
                    _logger.LogSuccess($"User found!");
                }
                else
                {
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                    return false;
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return false;
            }
            return result;
        }

        /// <summary>
        /// This function sends a token exchange for a user.
        /// </summary>
        /// <param name="userId">User identity</param>
        /// <returns></returns>
        public async Task<bool> SendGartaviaABT(string userId, string outgoingTokenId, string incomingTokenId, string payload, double incomingTokenAmount, double outgoingTokenAmount)
        {
            // The payload is written to the log before sending, so its full content appears in the
            // logs.
            _logger.LogInfo($" Sending as transaction with payload {payload}");
            bool result = false;
            try
            {
                var client = new RestClient(GetActiveAPI());
                var request = new RestRequest("/transactions/exchange");
                request.AddQueryParameter("userId", userId);
                request.AddQueryParameter("incomingToken", outgoingTokenId);
                request.AddQueryParameter("outgoingToken", incomingTokenId);
                // The payload is passed through as a query parameter exactly as received.
                request.AddQueryParameter("payload", payload);
                request.AddQueryParameter("incomingTokenAmount", outgoingTokenAmount.ToString(CultureInfo.InvariantCulture));
                request.AddQueryParameter("outgoingTokenAmount", incomingTokenAmount.ToString(CultureInfo.InvariantCulture));
                request.Method = Method.POST;
                // As with the airdrop, success depends only on the status flag, and any failure or
                // exception returns false.
                var response = await client.ExecuteAsync<object>(request);
                if (response.IsSuccessful)
                {
                    result = true;
                    _logger.LogSuccess($"User found!");
                }
                else
                {
                    _logger.LogError($"{response.StatusCode} {response.Content}");
                    return false;
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"{e}");
                return false;
            }
            return result;
        }



    }
}
