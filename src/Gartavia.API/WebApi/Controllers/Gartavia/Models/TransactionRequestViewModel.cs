/*
 * A transaction request pairing a developer token and a gamer token, each with an integer amount
 * defaulting to zero, plus an auth value.
 */
namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class TransactionRequestViewModel
    {
        public string DeveloperToken { get; set; } = null;
        public int DeveloperTokenAmount { get; set; } = 0;
        public string Auth { get; set; } = null;
        public string GamerToken { get; set; } = null;
        public int GamerTokenAmount { get; set; } = 0;
    }
}
