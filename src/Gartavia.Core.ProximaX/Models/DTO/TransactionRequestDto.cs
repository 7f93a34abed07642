namespace Gartavia.Models.DTO
{
    /// <summary>
    /// A transaction asked for by a controller; Key is the access token that unlocks the
    /// developer's private key.
    /// </summary>
    public class TransactionRequestDto
    {
        public string DeveloperToken { get; set; }
        public double DeveloperTokenAmount { get; set; }
        public string GamerWalletAddress { get; set; }
        public string GamerToken { get; set; }
        public double GamerTokenAmount { get; set; }
        public string Key { get; set; }
    }
}
