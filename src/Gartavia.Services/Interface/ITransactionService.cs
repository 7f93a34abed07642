/*
 * Declares creating offchain, claim and airdrop transactions and reading a transaction's status by
 * its hash.
 */
using System.Threading.Tasks;
using Gartavia.Models.DTO;

namespace Gartavia.Services.Interface
{
    public interface ITransactionService
    {
        Task<TransactionDto> InitiateOffchainTransaction(TransactionRequestDto transactionRequestDto);
        Task<TransactionDto> InitiateClaimTransaction(TransactionRequestDto transactionRequestDto);
        Task<TransactionDto> InitiateAirdropTransaction(TransactionRequestDto transactionRequestDto);
        Task<TransactionStatusDto> GetTransactionAsync(string hash);
    }
}
