/*
 * Carries an airdrop request: token id, a fractional amount defaulting to zero, and an auth value.
 */
namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class AirdropRequestViewModel
    {
        public string TokenId { get; set; } = null;
        public double Amount { get; set; } = 0;
        public string Auth { get; set; } = null;
    }
}
