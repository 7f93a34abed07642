using Gartavia.Models.Enums;

namespace Gartavia.Models.Content
{
    /// <summary>
    /// What the portal needs to build a transaction between the developer and a gamer.
    /// </summary>
    public class TransactionRequest
    {
        public string DeveloperToken { get; set; }
        public double DeveloperTokenAmount { get; set; }
        public string GamerWalletAddress { get; set; }
        public string GamerToken { get; set; }
        public double GamerTokenAmount { get; set; }
        public string DeveloperPrivateKey { get; set; }
        public string Message { get; set; }
        public ENode Node { get; set; }
    }
}
