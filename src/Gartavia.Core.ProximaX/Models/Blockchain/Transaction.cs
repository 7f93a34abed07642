using Gartavia.Models.Enums;

namespace Gartavia.Models.Blockchain
{
    /// <summary>
    /// A transaction that the portal has signed, with its payload while it still needs a cosigner.
    /// </summary>
    public class Transaction
    {
        public string Hash { get; set; }
        public string Type { get; set; }
        public EState Status { get; set; }
        public string Payload { get; set; }
        public double Fee { get; set; }
    }
}
