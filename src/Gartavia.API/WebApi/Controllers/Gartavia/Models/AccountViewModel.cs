/*
 * Holds an account's wallet address, name and email, each null until set.
 */
namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class AccountViewModel
    {
        public string WalletAddress { get; set; } = null;
        public string Name { get; set; } = null;
        public string Email { get; set; } = null;
    }
}
