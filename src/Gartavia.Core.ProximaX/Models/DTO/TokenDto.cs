namespace Gartavia.Models.DTO
{
    /// <summary>
    /// A token as the platform reports it, with the wallet's amount where a wallet was asked.
    /// </summary>
    public class TokenDto
    {
        public string TokenId { get; set; }
        public string Symbol { get; set; }
        public string Name { get; set; }
        public double Amount { get; set; }
    }
}
