/*
 * Gives the API its own copy of a Transaction: both classes carry the same five properties, filled
 * by the static mapper below, so a property added to Transaction must also be added here and in
 * the mapper.
 */
using Gartavia.Models.Blockchain;
using Gartavia.Models.Enums;

namespace Gartavia.Models.DTO
{
    /// <summary>
    /// A signed transaction as the API answers it.
    /// </summary>
    public class TransactionDto
    {
        public string Hash { get; set; }
        public string Type { get; set; }
        public EState Status { get; set; }
        public string Payload { get; set; }
        public double Fee { get; set; }

        /// <summary>
        /// Reads transaction's properties with no check, so a null transaction throws
        /// NullReferenceException.
        /// </summary>
        public static TransactionDto MapTransactionToDto(Transaction transaction)
        {
            return new TransactionDto
            {
                Hash = transaction.Hash,
                Type = transaction.Type,
                Status = transaction.Status,
                Payload = transaction.Payload,
                Fee = transaction.Fee
            };
        }
    }
}
