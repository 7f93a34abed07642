/*
 * Declares initialization, key page and bearer checks, plus reading and switching the active
 * blockchain node.
 */
using Gartavia.Models.Enums;

namespace Gartavia.Services.Interface {
    public interface IInitializationService
    {
        string GenerateInitializationPage();
        string GenerateKeyPage(string accessToken);
        bool CheckIfInitialized();
        bool CheckIfCorrectBearer(string bearer);
        string Initialize(string privateKey, string salt, ENode node);
        ENode GetActiveNode();
        void SwitchNode(ENode node);
    }
}
