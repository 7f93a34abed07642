// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions.Messages
{
    public class PlainMessage
    {
        private PlainMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static PlainMessage Create(string text)
        {
            return new PlainMessage(text);
        }
    }
}
