namespace Gartavia.Models.Enums
{
    /// <summary>
    /// The networks that the service can sign for; each picks a platform API and a Sirius node.
    /// </summary>
    public enum ENode
    {
        Staging1,
        Staging2,
        Testnet,
        Mainnet
    }
}
