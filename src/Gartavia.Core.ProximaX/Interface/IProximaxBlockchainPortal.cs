/*
 * Declares the portal's asynchronous calls: three build a signed Transaction from one
 * TransactionRequest, and one reads a transaction's status by hash from the network that an ENode
 * picks.
 */
using System.Threading.Tasks;
using Gartavia.Models.Blockchain;
using Gartavia.Models.Content;
using Gartavia.Models.Enums;

namespace Gartavia.Core.Interface
{
    public interface IProximaxBlockchainPortal
    {
        Task<Transaction> CreateOffChainAggregateComplete(TransactionRequest transactionRequest);
        Task<Transaction> CreateOffChainAggregateClaimComplete(TransactionRequest transactionRequest);
        Task<TransactionStatus> GetTransactionStatusAsync(string hash, ENode node);
        Task<Transaction> CreateSendAssetTransaction(TransactionRequest transactionRequest);
    }
}
