namespace Gartavia.Models.Blockchain
{
    /// <summary>
    /// A node's status of a transaction, copied out of the SDK's type.
    /// </summary>
    public class TransactionStatus
    {
        public string Group { get; set; }
        public string Status { get; set; }
        public string Hash { get; set; }
        public ulong Deadline { get; set; }
        public ulong Height { get; set; }
    }
}
