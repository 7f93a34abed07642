/*
 * Gives the API its own copy of a node's TransactionStatus: the same five properties, filled one
 * by one by the static mapper below, so the two classes and the mapper must change together.
 */
using Gartavia.Models.Blockchain;

namespace Gartavia.Models.DTO
{
    /// <summary>
    /// A transaction's status as the API answers it.
    /// </summary>
    public class TransactionStatusDto
    {
        public string Group { get; set; }
        public string Status { get; set; }
        public string Hash { get; set; }
        /// <summary>
        /// Deadline and Height keep the raw numbers the status held; nothing here turns them into a
        /// time or checks them.
        /// </summary>
        public ulong Deadline { get; set; }
        public ulong Height { get; set; }

        /// <summary>
        /// A null transactionStatus throws NullReferenceException, since its properties are read
        /// with no check.
        /// </summary>
        public static TransactionStatusDto MapTransactionStatusToDto(TransactionStatus transactionStatus)
        {
            return new TransactionStatusDto
            {
                Group = transactionStatus.Group,
                Status = transactionStatus.Status,
                Hash = transactionStatus.Hash,
                Deadline = transactionStatus.Deadline,
                Height = transactionStatus.Height
            };
        }
    }
}
