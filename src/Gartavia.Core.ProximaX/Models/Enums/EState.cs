namespace Gartavia.Models.Enums
{
    /// <summary>
    /// Whether a transaction is only signed or already on the chain.
    /// </summary>
    public enum EState
    {
        Unconfirmed,
        Confirmed
    }
}
