/*
 * Turns incoming transaction requests into calls on the blockchain portal. Each initiating method
 * decrypts the developer key from the request, stops with null if decryption gives null, builds a
 * TransactionRequest stamped with the node active at that moment, and hands it to a different
 * portal operation: offchain aggregate, offchain claim, or send asset. A non-null portal result is
 * mapped to a DTO and logged; a null result or any exception produces a null return.
 * GetTransactionAsync follows the same pattern for status lookups by hash.
 */
using System;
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
using Gartavia.Models.Enums;


namespace Gartavia.Services
{
    /// <summary>
    /// This class handles all our Transaction functions
    /// </summary>
    public class TransactionService : ITransactionService
    {
        private readonly IProximaxBlockchainPortal blockchainPortal;
        /// <summary>
        /// Static and shared by all instances, so each new service replaces the logger for every
        /// instance.
        /// </summary>
        private static IGartaviaLogger _logger;
        private readonly IConfiguration configuration;
        private readonly IInitializationService initializationService;
        public TransactionService(IProximaxBlockchainPortal blockchainPortal, IInitializationService initializationService, IConfiguration configuration)
        {
            this.configuration = configuration;
            this.blockchainPortal = blockchainPortal;
            this.initializationService = initializationService;
            _logger = LoggerFactory.GetLogger(ELogger.NLog);
        }
        /// <summary>
        /// This function initiates a transaction using proximax portal.
        /// </summary>
        /// <param name="transactionRequestDto">request</param>
        /// <returns></returns>
        public async Task<TransactionDto> InitiateOffchainTransaction(TransactionRequestDto transactionRequestDto)
        {
            TransactionDto transactionDto = null;
            try
            {
                // The request carries the developer key only in encrypted form; a null from
                // Decrypt ends the call with null before anything reaches the portal.
                var developerPrivateKey = CryptographyService.Encryption.Decrypt(transactionRequestDto.Key);
                if (developerPrivateKey == null)
                    return null;
                // The offchain request is the only one of the three that also carries the gamer
                // token and amount, so both sides of the swap reach the portal.
                var transactionRequest = new TransactionRequest()
                {
                    DeveloperToken = transactionRequestDto.DeveloperToken,
                    DeveloperTokenAmount = transactionRequestDto.DeveloperTokenAmount,
                    GamerWalletAddress = transactionRequestDto.GamerWalletAddress,
                    GamerToken = transactionRequestDto.GamerToken,
                    GamerTokenAmount = transactionRequestDto.GamerTokenAmount,
                    DeveloperPrivateKey = developerPrivateKey,
                    Message = "game transaction",
                    Node = initializationService.GetActiveNode()
                };

                // A null result from the portal is logged and leaves transactionDto null, which is
                // what the caller receives.
                var transaction = await blockchainPortal.CreateOffChainAggregateComplete(transactionRequest);
                if (transaction != null)
                {
                    transactionDto = TransactionDto.MapTransactionToDto(transaction);
                    _logger.LogData($"{transactionDto}");
                }
                else
                {
                    _logger.LogError($"Transaction error.");
                }
            }
            catch (Exception e)
            {
                // Exceptions go to both the console and the logger, then the method returns the
                // still-null DTO.
                Console.WriteLine(e);
                _logger.LogError(e.ToString());
            }
            return transactionDto;
        }

        /// <summary>
        /// This function initiates a claim transaction using proximax portal.
        /// </summary>
        /// <param name="transactionRequestDto">request</param>
        /// <returns></returns>
        public async Task<TransactionDto> InitiateClaimTransaction(TransactionRequestDto transactionRequestDto)
        {
            TransactionDto transactionDto = null;
            try
            {
                _logger.LogError("Initiating claim transaction");
                var developerPrivateKey = CryptographyService.Encryption.Decrypt(transactionRequestDto.Key);
                if (developerPrivateKey == null)
                    return null;
                // A claim sends only the developer token side; with an amount of 5 and token "T1"
                // the message reads "Claiming 5 T1", the amount being formatted by the current
                // culture.
                var transactionRequest = new TransactionRequest()
                {
                    DeveloperToken = transactionRequestDto.DeveloperToken,
                    DeveloperTokenAmount = transactionRequestDto.DeveloperTokenAmount,
                    GamerWalletAddress = transactionRequestDto.GamerWalletAddress,
                    DeveloperPrivateKey = developerPrivateKey,
                    Message = $"Claiming {transactionRequestDto.DeveloperTokenAmount} {transactionRequestDto.DeveloperToken}",
                    Node = initializationService.GetActiveNode()
                };

                // Uses the portal's claim operation rather than the plain offchain aggregate.
                var transaction = await blockchainPortal.CreateOffChainAggregateClaimComplete(transactionRequest);
                if (transaction != null)
                {
                    transactionDto = TransactionDto.MapTransactionToDto(transaction);
                    _logger.LogData($"{transactionDto}");
                }
                else
                {
                    _logger.LogError($"Transaction error.");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                _logger.LogError(e.ToString());
            }
            return transactionDto;
        }


        /// <summary>
        /// This function initiates an airdrop transaction using proximax portal.
        /// </summary>
        /// <param name="transactionRequestDto">request</param>
        /// <returns></returns>
        public async Task<TransactionDto> InitiateAirdropTransaction(TransactionRequestDto transactionRequestDto)
        {
            TransactionDto transactionDto = null;
            try
            {
                var developerPrivateKey = CryptographyService.Encryption.Decrypt(transactionRequestDto.Key);
                if (developerPrivateKey == null)
                    return null;
                // Like the claim request, this carries no gamer token fields and uses the fixed
                // "game transaction" message.
                var transactionRequest = new TransactionRequest()
                {
                    DeveloperToken = transactionRequestDto.DeveloperToken,
                    DeveloperTokenAmount = transactionRequestDto.DeveloperTokenAmount,
                    GamerWalletAddress = transactionRequestDto.GamerWalletAddress,
                    DeveloperPrivateKey = developerPrivateKey,
                    Message = "game transaction",
                    Node = initializationService.GetActiveNode()
                };

                // Sent as a plain asset transfer through the portal rather than an aggregate.
                var transaction = await blockchainPortal.CreateSendAssetTransaction(transactionRequest);
                if (transaction != null)
                {
                    transactionDto = TransactionDto.MapTransactionToDto(transaction);
                    _logger.LogData($"{transactionDto}");
                }
                else
                {
                    _logger.LogError($"Transaction error.");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                _logger.LogError(e.ToString());
            }
            return transactionDto;
        }


        /// <summary>
        /// This function gives us the transaction status
        /// </summary>
        /// <param name="hash">transaction hash</param>
        /// <returns></returns>
        public async Task<TransactionStatusDto> GetTransactionAsync(string hash)
        {
            TransactionStatusDto transactionStatusDto = null;
            try
            {
                // The hash is checked against the currently active node; a null status returns
                // null without any log entry.
                var transactionStatus = await blockchainPortal.GetTransactionStatusAsync(hash, initializationService.GetActiveNode());
                if (transactionStatus != null)
                {
                    transactionStatusDto = TransactionStatusDto.MapTransactionStatusToDto(transactionStatus);
                    _logger.LogData($"{transactionStatusDto}");
                }
            }
            catch (Exception e)
            {
                // A thrown exception is logged and printed, and the method still returns null
                // rather than rethrowing.
                Console.WriteLine(e);
                _logger.LogError(e.ToString());
            }
            return transactionStatusDto;
        }



    }
}
