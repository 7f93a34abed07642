/*
 * Builds, signs and queries Sirius Chain transfers from a request that carries a private key, a
 * counterpart wallet, token ids with amounts and a node choice. Every public method first resolves
 * a node client through GetActiveClient, reads the network type and generation hash from that
 * node, and signs with the account made from DeveloperPrivateKey. The two aggregate methods only
 * return the signed payload and hash with status Unconfirmed, while CreateSendAssetTransaction
 * announces its single transfer itself. GetTransactionStatusAsync reads a hash back from the
 * chosen node. Each method logs any exception and returns null instead of throwing, so callers
 * must check for null.
 */
using Microsoft.Extensions.Configuration;
using ProximaX.Sirius.Chain.Sdk.Client;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;
using ProximaX.Sirius.Chain.Sdk.Model.Fees;
using ProximaX.Sirius.Chain.Sdk.Model.Mosaics;
using ProximaX.Sirius.Chain.Sdk.Model.Namespaces;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions.Builders;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Gartavia.Core.Interface;
using Gartavia.Models.Blockchain;
using Gartavia.Models.Content;
using Transaction = Gartavia.Models.Blockchain.Transaction;
using SiriusTransaction = ProximaX.Sirius.Chain.Sdk.Model.Transactions.Transaction;
using TransactionStatus = Gartavia.Models.Blockchain.TransactionStatus;
using System.Reactive.Linq;
using Gartavia.Models.Enums;
using Gartavia.Utilities.Logs;
using Gartavia.Utilities.Interface;

namespace Gartavia.Core.ProximaX
{
    /// <summary>
    /// Stateless per request apart from the configuration and the logger; every call builds its own
    /// client, accounts and transactions.
    /// </summary>
    public class ProximaxBlockchainPortal : IProximaxBlockchainPortal
    {
        /// <summary>
        /// Static, so it is shared by all instances; each constructor call reassigns it from
        /// LoggerFactory.
        /// </summary>
        private static IGartaviaLogger _logger;
        /// <summary>
        /// Supplies the three node URLs that GetActiveClient reads on every call, so a
        /// configuration change takes effect on the next request.
        /// </summary>
        private IConfiguration _config;


        /// <summary>
        /// Keeps only the configuration; no node is contacted until a method runs.
        /// </summary>
        public ProximaxBlockchainPortal(IConfiguration configuration)
        {
            _logger = LoggerFactory.GetLogger();
            _config = configuration;
        }

        /// <summary>
        /// Returns a new SiriusClient on every call, so one request that calls this several times
        /// talks to several client objects. The outcome by node: Staging1 goes to
        /// ProximaxTestnet1NodeURL, Mainnet to ProximaxMainnetNodeURL, and Staging2, Testnet and any
        /// other value to ProximaxTestnet2NodeURL.
        /// </summary>
        private SiriusClient GetActiveClient(ENode node)
        {
            var testnet1NodeUrl = _config["ProximaxTestnet1NodeURL"];
            var testnet2NodeUrl = _config["ProximaxTestnet2NodeURL"];
            var mainnetNodeUrl = _config["ProximaxMainnetNodeURL"];

            var siriusClient = new SiriusClient(testnet2NodeUrl); //Default to Testnet2
            switch (node)
            {
                case ENode.Staging1:
                    siriusClient = (siriusClient.Host == testnet1NodeUrl) ? siriusClient : new SiriusClient(testnet1NodeUrl);
                    break;
                case ENode.Staging2:
                    siriusClient = (siriusClient.Host == testnet1NodeUrl) ? siriusClient : new SiriusClient(testnet2NodeUrl);
                    break;
                case ENode.Testnet:
                    siriusClient = (siriusClient.Host == testnet1NodeUrl) ? siriusClient : new SiriusClient(testnet2NodeUrl);
                    break;
                case ENode.Mainnet:
                    siriusClient = (siriusClient.Host == mainnetNodeUrl) ? siriusClient : new SiriusClient(mainnetNodeUrl);
                    break;
                default:
                    siriusClient = new SiriusClient(testnet2NodeUrl);
                    break;
            }

            return siriusClient;
        }

        /// <summary>
        /// Builds a two-way swap inside one aggregate complete. The key holder sends DeveloperToken
        /// to the account at GamerWalletAddress, and that account sends GamerToken back. Only the
        /// key holder signs, so the returned payload needs the other account's cosignature before
        /// the network will accept it.
        /// </summary>
        public async Task<Transaction> CreateOffChainAggregateComplete(TransactionRequest transactionRequest)
        {
            Transaction transaction = new Transaction();
            _logger.LogInfo($"*** Creating a transaction request between Developer and {transactionRequest.GamerWalletAddress}");
            try
            {   
                // Both message strings come from the same request field, so the two inner
                // transfers carry identical text.
                string developerPrivateKey = transactionRequest.DeveloperPrivateKey;
                string developerMessage = transactionRequest.Message;
                string gamerMessage = transactionRequest.Message;

                var networkType = await GetActiveClient(transactionRequest.Node).NetworkHttp.GetNetworkType();
                var developerAccount = Account.CreateFromPrivateKey(developerPrivateKey, networkType);
                // GamerWalletAddress is the gamer's public key, turned into an address for the
                // current network type, and the node must already know that account, because its
                // PublicAccount is needed to name it as signer of the second inner transfer.
                var gamerAccountInfo = await GetActiveClient(transactionRequest.Node).AccountHttp.GetAccountInfo(Address.CreateFromPublicKey(transactionRequest.GamerWalletAddress, networkType));
                var gamerPublicAccount = gamerAccountInfo.PublicAccount;

                var mMosaics = new List<Mosaic>();
                var mGamerMosaics = new List<Mosaic>(); 
                var mInnerTransactions = new List<SiriusTransaction>();

                // If building a NamespaceId from the token string throws, the same string is read
                // as a MosaicId instead. A bad amount makes Convert.ToUInt64 throw in both
                // branches, so it ends in the outer catch and the method returns null. For
                // example, "-5" raises an OverflowException and "abc" a FormatException.
                try
                {
                    mMosaics.Add(new Mosaic(new NamespaceId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }
                catch (Exception ne)
                {
                    mMosaics.Add(new Mosaic(new MosaicId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }

                try
                {
                    mGamerMosaics.Add(new Mosaic(new NamespaceId(transactionRequest.GamerToken), Convert.ToUInt64(transactionRequest.GamerTokenAmount)));
                }
                catch (Exception ne)
                {
                    mGamerMosaics.Add(new Mosaic(new MosaicId(transactionRequest.GamerToken), Convert.ToUInt64(transactionRequest.GamerTokenAmount)));
                }

                // This transfer moves the developer mosaics from the key holder to the
                // counterpart. ToAggregate below gives it the key holder as signer.
                var mTransaction1 = new TransferTransactionBuilder()
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetMosaics(mMosaics)
                .SetRecipient(Recipient.From(gamerPublicAccount.Address))
                .SetMessage(PlainMessage.Create(developerMessage))
                .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE)
                .Build();

                // This transfer moves the gamer mosaics from the counterpart to the key holder. It
                // becomes the inner transaction that the counterpart must cosign.
                var mTransaction2 = new TransferTransactionBuilder()
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetMosaics(mGamerMosaics)
                .SetRecipient(Recipient.From(developerAccount.Address))
                .SetMessage(PlainMessage.Create(gamerMessage))
                .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE)
                .Build();

                mInnerTransactions.Add(mTransaction1.ToAggregate(developerAccount.PublicAccount));
                mInnerTransactions.Add(mTransaction2.ToAggregate(gamerPublicAccount));

                // The outer deadline is also one hour, so the counterpart has that long from
                // creation to cosign and announce before the node rejects the bundle.
                var aggregateTransaction = AggregateTransaction.CreateComplete(Deadline.Create(1, ChronoUnit.HOURS), mInnerTransactions, networkType);

                // The generation hash ties the signature to this node's chain, so a payload signed
                // against testnet fails on mainnet and the other way round.
                var generationHash = await GetActiveClient(transactionRequest.Node).BlockHttp.GetGenerationHash();

                SignedTransaction signedTransaction = developerAccount.Sign(aggregateTransaction, generationHash);

                // Payload is the signed bytes for the counterpart to cosign. Status is Unconfirmed
                // because nothing is announced here.
                transaction = new Transaction()
                {
                    Hash = signedTransaction.Hash,
                    Type = signedTransaction.TransactionType.ToString(),
                    Status = EState.Unconfirmed,
                    Payload = signedTransaction.Payload
                };


                _logger.LogSuccess($" Request pre-signed successfully...");
                _logger.LogSuccess($" Blockchain exchange aggregate transaction request created!");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                // Any failure, from parsing to a node error, gives null rather than a partial
                // Transaction.
                transaction = null;
            }

            return transaction;
        }

        /// <summary>
        /// Builds a claim aggregate. The key holder sends DeveloperToken to the counterpart, and
        /// the counterpart sends the key holder network currency sized from an estimated fee. The
        /// estimate comes from a throwaway aggregate that is built only to read its MaxFee.
        /// </summary>
        public async Task<Transaction> CreateOffChainAggregateClaimComplete(TransactionRequest transactionRequest)
        {
            Transaction transaction = new Transaction();
            _logger.LogInfo($"*** Creating a transaction request between Developer and {transactionRequest.GamerWalletAddress}");
            try
            {
                string developerPrivateKey = transactionRequest.DeveloperPrivateKey;
                string developerMessage = transactionRequest.Message;
                string gamerMessage = transactionRequest.Message;

                var networkType = await GetActiveClient(transactionRequest.Node).NetworkHttp.GetNetworkType();

                _logger.LogData(networkType.ToString());
                var developerAccount = Account.CreateFromPrivateKey(developerPrivateKey, networkType);
                // GamerWalletAddress is read here as a public key and turned into an address for
                // the current network type.
                var gamerAccountInfo = await GetActiveClient(transactionRequest.Node).AccountHttp.GetAccountInfo(Address.CreateFromPublicKey(transactionRequest.GamerWalletAddress, networkType));
                var gamerPublicAccount = gamerAccountInfo.PublicAccount;

                var mMosaics = new List<Mosaic>();
                var mGamerMosaics = new List<Mosaic>();

                try
                {
                    mMosaics.Add(new Mosaic(new NamespaceId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }
                catch (Exception ne)
                {
                    mMosaics.Add(new Mosaic(new MosaicId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }

                var aggregateTransactionBuilder = new AggregateTransactionBuilder(EntityType.AGGREGATECOMPLETE, 1)
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE);

                // SetSigner is given the key holder's public account so that MaxFee on the built
                // transfer can be read before it is wrapped.
                var developerTransactionBuilder = new TransferTransactionBuilder()
                    .SetNetworkType(networkType)
                    .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                    .SetMosaics(mMosaics)
                    .SetSigner(developerAccount.PublicAccount)
                    .SetRecipient(Recipient.From(gamerPublicAccount.Address))
                    .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE)
                    .SetMessage(PlainMessage.Create(developerMessage));

                var dTransaction = developerTransactionBuilder.Build();

                // The counterpart's return transfer starts with no mosaics. It is built once here
                // for sizing and again after the fee mosaic is attached.
                var gamerTransactionBuilder = new TransferTransactionBuilder()
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetSigner(gamerPublicAccount)
                .SetRecipient(Recipient.From(developerAccount.Address))
                .SetMessage(PlainMessage.Create(gamerMessage));

                var dummyAggregateTransactionBuilder = new AggregateTransactionBuilder(EntityType.AGGREGATECOMPLETE, 1)
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE);

                _logger.LogData($"dTransaction Maxfee = {dTransaction.MaxFee.ToString()}");

                var gTransaction = gamerTransactionBuilder.Build();

                // Adds the developer transfer's MaxFee as a relative currency amount, so the
                // sizing aggregate holds a transfer with a mosaic, like the final one.
                gTransaction.Mosaics.Add(NetworkCurrencyMosaic.CreateRelative(dTransaction.MaxFee.Value));
                dummyAggregateTransactionBuilder.InnerTransactions.Add(dTransaction.ToAggregate(developerAccount.PublicAccount));
                dummyAggregateTransactionBuilder.InnerTransactions.Add(gTransaction.ToAggregate(gamerPublicAccount));

                // Never signed or announced; only its MaxFee is read.
                var dummyTransaction = dummyAggregateTransactionBuilder.Build();
                var totalFee = dummyTransaction.MaxFee.Value;
                // CALCULATE THE TOTAL FEE
                _logger.LogData($"dummy Maxfee = {totalFee}");
                // The absolute amount is ten times the estimated fee in atomic units. For example,
                // a totalFee of 500 attaches 5000 atomic units.
                var fee = NetworkCurrencyMosaic.CreateAbsolute(totalFee * 10);

                // mGamerMosaics is still empty here, so the return transfer carries only this
                // currency mosaic and no GamerToken.
                mGamerMosaics.Add(fee);
                gamerTransactionBuilder.SetMosaics(mGamerMosaics);
                var mTransaction2 = gamerTransactionBuilder.Build();

                _logger.LogData($"gTransaction Maxfee = {fee?.ToString()}");

                // In the signed aggregate the counterpart's transfer comes first and the developer
                // transfer second, the opposite of the sizing aggregate.
                aggregateTransactionBuilder.InnerTransactions.Add(mTransaction2.ToAggregate(gamerPublicAccount));
                aggregateTransactionBuilder.InnerTransactions.Add(dTransaction.ToAggregate(developerAccount.PublicAccount));

                var newAggregateTransaction = aggregateTransactionBuilder.Build();
                // The version is overwritten after Build and before signing, so the signed bytes
                // carry 0x02 and not whatever the builder set.
                newAggregateTransaction.Version = 0x02;
                var generationHash = await GetActiveClient(transactionRequest.Node).BlockHttp.GetGenerationHash();

                SignedTransaction signedTransaction = developerAccount.Sign(newAggregateTransaction, generationHash);

                _logger.LogSuccess($"Request pre-signed successfully...");
                _logger.LogSuccess($"Blockchain distribute aggregate transaction request created! Fee: {fee.Amount}");

                // Fee equals the attached currency amount in whole units: totalFee × 10 ÷
                // 10^Divisibility. With a divisibility of 6 and a totalFee of 500, that is 500 ÷
                // 10^5 = 0.005.
                transaction = new Transaction()
                {
                    Hash = signedTransaction.Hash,
                    Type = signedTransaction.TransactionType.ToString(),
                    Status = EState.Unconfirmed,
                    Payload = signedTransaction.Payload,
                    Fee = totalFee / Math.Pow(10, (NetworkCurrencyMosaic.Divisibility - 1)) //this is just a result of division with artificial Ft value
                };
                _logger.LogData(transaction.ToString());
            }
            catch (Exception ex)
            {
                // As in the exchange method, every failure becomes a null result.
                _logger.LogError(ex.ToString());
                transaction = null;
            }

            return transaction;
        }

        /// <summary>
        /// Looks the hash up on the node selected by node. A hash announced on another node's
        /// network will not be found there.
        /// </summary>
        public async Task<TransactionStatus> GetTransactionStatusAsync(string hash, ENode node)
        {
            TransactionStatus transactionStatus = new TransactionStatus();

            try
            {
                var siriusClient = GetActiveClient(node);
                var networkType = await siriusClient.NetworkHttp.GetNetworkType();
                // The SDK status object is copied field by field into the application's own
                // TransactionStatus, so callers do not depend on SDK types.
                var siriusTransactionStatus = await siriusClient.TransactionHttp.GetTransactionStatus(hash);

                if (siriusTransactionStatus != null)
                {
                    transactionStatus = new TransactionStatus()
                    {
                        Group = siriusTransactionStatus.Group,
                        Status = siriusTransactionStatus.Status,
                        Hash = siriusTransactionStatus.Hash,
                        Deadline = siriusTransactionStatus.Deadline,
                        Height = siriusTransactionStatus.Height
                        
                    };
                }
                else
                    transactionStatus = null;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                // Errors are logged and not rethrown; a missing hash and a node failure both look
                // like null to the caller.
                transactionStatus = null;
            }

            return transactionStatus;
        }

        /// <summary>
        /// Sends DeveloperToken straight from the key holder to the account at GamerWalletAddress
        /// as a single transfer. No aggregate or cosignature is involved, so it is announced right
        /// away.
        /// </summary>
        public async Task<Transaction> CreateSendAssetTransaction(TransactionRequest transactionRequest)
        {
            Transaction transaction = new Transaction();
            _logger.LogInfo($"*** Creating a send transaction between Developer and {transactionRequest.GamerWalletAddress}");
            try
            {
                string developerPrivateKey = transactionRequest.DeveloperPrivateKey;
                // Every transfer from this method carries this fixed message text.
                string airdropMessage = "Airdrop!";

                var networkType = await GetActiveClient(transactionRequest.Node).NetworkHttp.GetNetworkType();
                var developerAccount = Account.CreateFromPrivateKey(developerPrivateKey, networkType);
                // As in the exchange method, GamerWalletAddress is a public key whose account
                // must already be known to the node.
                var gamerAccountInfo = await GetActiveClient(transactionRequest.Node).AccountHttp.GetAccountInfo(Address.CreateFromPublicKey(transactionRequest.GamerWalletAddress, networkType));
                var gamerPublicAccount = gamerAccountInfo.PublicAccount;

                var mMosaics = new List<Mosaic>();

                try
                {
                    mMosaics.Add(new Mosaic(new NamespaceId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }
                catch (Exception ne)
                {
                    mMosaics.Add(new Mosaic(new MosaicId(transactionRequest.DeveloperToken), Convert.ToUInt64(transactionRequest.DeveloperTokenAmount)));
                }

                var transaction1 = new TransferTransactionBuilder()
                .SetNetworkType(networkType)
                .SetDeadline(Deadline.Create(1, ChronoUnit.HOURS))
                .SetMosaics(mMosaics)
                .SetRecipient(Recipient.From(gamerPublicAccount.Address))
                .SetMessage(PlainMessage.Create(airdropMessage))
                .SetFeeCalculationStrategy(FeeCalculationStrategyType.LOW_FEE)
                .Build();

                var generationHash = await GetActiveClient(transactionRequest.Node).BlockHttp.GetGenerationHash();

                // Signed only by the key holder, which is enough for a plain transfer.
                SignedTransaction signedTransaction = developerAccount.Sign(transaction1, generationHash);
                // Announce submits the signed transfer to the node; the response object is not
                // examined.
                await GetActiveClient(transactionRequest.Node).TransactionHttp.Announce(signedTransaction);

                _logger.LogSuccess($"Request pre-signed successfully...");
                _logger.LogSuccess($"Blockchain send transaction request created!");

                // Payload is left null because the transaction has already been sent and the
                // caller has nothing left to cosign. Status stays Unconfirmed: the node has only
                // accepted the announce, and the hash tells when the transfer is confirmed.
                transaction = new Transaction()
                {
                    Hash = signedTransaction.Hash,
                    Type = signedTransaction.TransactionType.ToString(),
                    Status = EState.Unconfirmed,
                    Payload = null
                };
            }
            catch (Exception ex)
            {
                // Failures before or during Announce return null. A failure after announcing
                // cannot occur here, because nothing after Announce can throw beyond object
                // creation.
                _logger.LogError(ex.ToString());
                transaction = null;
            }

            return transaction;
        }

    }
}
