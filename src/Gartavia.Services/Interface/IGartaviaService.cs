/*
 * Declares the token, wallet, user, airdrop and exchange operations that GartaviaService carries
 * out over the remote API.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Gartavia.Models.DTO;

namespace Gartavia.Services.Interface
{
    public interface IGartaviaService
    {
        Task<TokenDto> GetGartaviaTokenAsync(string tokenId);
        Task<List<TokenDto>> GetGartaviaTokenListAsync(string walletAddress);

        Task<TokenDto> GetGartaviaTokenFromWalletAsync(string tokenId, string walletAddress);
        Task<string> GetGartaviaUserWallet(string auth);
        Task<AccountDto> GetIdentityFromAuth(string auth);
        Task<bool> SendGartaviaAirdrop(string userId,string tokenId, double amount);
        Task<bool> SendGartaviaABT(string userId, string outgoingTokenId, string incomingTokenId, string payload, double incomingTokenAmount, double outgoingTokenAmount);
    }
}
