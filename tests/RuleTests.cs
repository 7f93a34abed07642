/*
 * Drives the API and its services through the shared Api helper and checks the rules the jobs rest
 * on. The checks cover bearer-token gates, amount limits, node switching, encryption round trips,
 * how the blockchain portal builds transactions, the distribute fee, an unknown transaction hash
 * and an unknown player key. Most tests take a fresh token from Api.GetToken and send it with each
 * request. The test that switches nodes ends on Testnet, which is the node the portal test names
 * in its requests.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Gartavia.Core.Crypto;
using Gartavia.Core.Interface;
using Gartavia.Models.Content;
using Gartavia.Models.Enums;
using Gartavia.Services.Interface;
using ProximaX.Sirius.Chain.Sdk.Model.Mosaics;
using ProximaX.Sirius.Chain.Sdk.Model.Namespaces;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;
using Xunit;

namespace Gartavia.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, once the service is initialized.
    /// </summary>
    [Collection("3 Rules")]
    public class RuleTests
    {
        /// <summary>
        /// Public key passed as the gamer wallet address in the portal requests below.
        /// </summary>
        private const string AlicePublicKey = "390F3816CCBB29121F8A6A7A5843BED249153B60B79D795D1D3B0110111D064D";

        [Fact]
        public async Task BearerGates_AnswerTheirStatusCodes()
        {
            var token = await Api.GetToken();

            // A request with no token at all gets 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api.Send(HttpMethod.Get, "api/v1/tokens/gartavia.gold", null)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api.Send(HttpMethod.Get, "api/v1/users/alice-api-key/tokens", "wrong")).StatusCode);
            // A valid token with one character appended no longer matches and gets 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api.Send(HttpMethod.Get, $"api/v1/transactions/{token}", token + "x")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api.Send(HttpMethod.Patch, "api/v1/nodes/testnet", null)).StatusCode);
            // The same route expects 403 for an upper-cased token but 401 for no token, so the
            // node gate tells a present but unmatched token apart from a missing one.
            Assert.Equal(HttpStatusCode.Forbidden, (await Api.Send(HttpMethod.Patch, "api/v1/nodes/testnet", token.ToUpperInvariant())).StatusCode);

            // The key alone, with no scheme before it, is refused like a wrong key.
            var transfer = new[] { ("TokenId", "gartavia.gold"), ("Amount", "1"), ("Auth", "alice-api-key") };
            // Both token and amount pairs are filled so the form suits the exchange and receive
            // routes alike.
            var exchange = new[] { ("DeveloperToken", "gartavia.gold"), ("DeveloperTokenAmount", "1"), ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "1"), ("Auth", "alice-api-key") };
            // An empty form marks a GET route in the loop below.
            var none = new (string, string)[0];
            foreach (var (path, form) in new[] {
                ("api/v1/tokens/gartavia.gold", none), ("api/v1/users/alice-api-key/tokens/gartavia.gem", none), ("api/v1/users/alice-api-key/tokens", none), ($"api/v1/transactions/{token}", none),
                ("api/v1/transactions/airdrop", transfer), ("api/v1/transactions/distribute", transfer), ("api/v1/transactions/exchange", exchange), ("api/v1/transactions/receive", exchange) })
            {
                // An empty form picks GET and any other picks POST. Every route refuses the
                // otherwise valid token when it is sent through this call.
                Assert.Equal(HttpStatusCode.Unauthorized, (await Api.SendWithAuthorization(form.Length == 0 ? HttpMethod.Get : HttpMethod.Post, path, token, form)).StatusCode);
            }
        }

        [Fact]
        public async Task ParameterChecks_RejectAmountsOutOfRange()
        {
            var token = await Api.GetToken();
            // Posts the form with the valid token and keeps only the status code, so each
            // assertion below tests the parameter check alone.
            async Task<HttpStatusCode> Post(string path, params (string, string)[] form) => (await Api.Send(HttpMethod.Post, path, token, form)).StatusCode;

            // Airdrop refuses a fractional amount, while distribute on the next line accepts the
            // same 0.5.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("api/v1/transactions/airdrop", ("TokenId", "gartavia.gold"), ("Amount", "0.5"), ("Auth", "alice-api-key")));
            Assert.Equal(HttpStatusCode.OK, await Post("api/v1/transactions/distribute", ("TokenId", "gartavia.gold"), ("Amount", "0.5"), ("Auth", "alice-api-key")));
            // Zero is refused even where fractions are allowed.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("api/v1/transactions/distribute", ("TokenId", "gartavia.gold"), ("Amount", "0"), ("Auth", "alice-api-key")));
            // A zero amount on either side of an exchange is refused, and on the next line the
            // nonzero side does not rescue it.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("api/v1/transactions/exchange", ("DeveloperToken", "gartavia.gold"), ("DeveloperTokenAmount", "0"), ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "4"), ("Auth", "alice-api-key")));
            Assert.Equal(HttpStatusCode.BadRequest, await Post("api/v1/transactions/exchange", ("DeveloperToken", "gartavia.gold"), ("DeveloperTokenAmount", "3"), ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "0"), ("Auth", "alice-api-key")));
            // Receive checks its single gamer amount the same way.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("api/v1/transactions/receive", ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "0"), ("Auth", "alice-api-key")));
        }

        [Fact]
        public async Task SwitchNodes_AcceptsTheFourLowerCaseNames()
        {
            var token = await Api.GetToken();
            var initialization = Api.Service<IInitializationService>();

            // Each lower-case route name maps to one ENode. The reply text shows the enum name, so
            // "staging1" answers "You are now using Staging1 node". Testnet comes last, so the
            // loop leaves Testnet active.
            foreach (var (name, node) in new[] { ("staging1", ENode.Staging1), ("staging2", ENode.Staging2), ("mainnet", ENode.Mainnet), ("testnet", ENode.Testnet) })
            {
                var response = await Api.Send(HttpMethod.Patch, $"api/v1/nodes/{name}", token);
                Assert.Equal($"You are now using {node} node", await response.Content.ReadAsStringAsync());
                Assert.Equal(node, initialization.GetActiveNode());
            }
            // A capitalised name is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await Api.Send(HttpMethod.Patch, "api/v1/nodes/Mainnet", token)).StatusCode);
            // The refused switch left the active node where the loop put it.
            Assert.Equal(ENode.Testnet, initialization.GetActiveNode());
        }

        [Fact]
        public async Task Encryption_GivesNullForAWrongKeyOrAnUnknownSalt()
        {
            var token = await Api.GetToken();

            // Decrypting the token gives back the private key it was made from.
            Assert.Equal(Api.PrivateKey, CryptographyService.Encryption.Decrypt(token));
            // Dropping the first character and appending "0" keeps the length but corrupts the
            // token. Decrypt then returns null instead of throwing.
            Assert.Null(CryptographyService.Encryption.Decrypt(token.Substring(1) + "0"));
            // The salt maps back to the token that was issued for it.
            Assert.Equal(token, CryptographyService.Encryption.DecryptAsymmetric(Api.Salt));
            Assert.Null(CryptographyService.Encryption.DecryptAsymmetric("unknown-salt"));
            // Two calls with the same salt give different strings, so the output is not a pure
            // function of the salt.
            Assert.NotEqual(CryptographyService.Encryption.RandomTokenString(Api.Salt), CryptographyService.Encryption.RandomTokenString(Api.Salt));
        }

        [Fact]
        public async Task Portal_FallsBackToAMosaicIdAndAsksTheGamerOnce()
        {
            var portal = Api.Service<IProximaxBlockchainPortal>();
            // Fixed amounts of 3 and 4 let the assertions tell the developer leg from the gamer
            // leg.
            TransactionRequest Request(string token, string gamerToken) => new TransactionRequest
            {
                DeveloperToken = token, DeveloperTokenAmount = 3, GamerWalletAddress = AlicePublicKey,
                GamerToken = gamerToken, GamerTokenAmount = 4, DeveloperPrivateKey = Api.PrivateKey, Message = "test", Node = ENode.Testnet
            };

            var exchange = await portal.CreateOffChainAggregateComplete(Request("gartavia.gold", "1F3A5C7E9B2D4F60"));
            // The payload is parsed back into an aggregate, and its inner transactions are read as
            // transfers in order.
            var inner = ((AggregateTransaction)Transaction.FromPayload(exchange.Payload)).InnerTransactions.Cast<TransferTransaction>().ToList();

            // The first transfer carries the developer token as a namespace id, with amount 3.
            Assert.Equal(new NamespaceId("gartavia.gold").Id, inner[0].Mosaics.Single().Id.Id);
            Assert.Equal(3UL, inner[0].Mosaics.Single().Amount);
            // The gamer token is not a namespace name, so the second transfer carries it as a
            // mosaic id, with amount 4.
            Assert.Equal(new MosaicId("1F3A5C7E9B2D4F60").Id, inner[1].Mosaics.Single().Id.Id);
            Assert.Equal(4UL, inner[1].Mosaics.Single().Amount);
            // A mosaic id also works as the developer token for a send; the next line shows that a
            // string which is neither yields null.
            Assert.NotNull(await portal.CreateSendAssetTransaction(Request("1F3A5C7E9B2D4F60", null)));
            Assert.Null(await portal.CreateSendAssetTransaction(Request("Not A Token", null)));
        }

        [Fact]
        public async Task Distribute_FeeFollowsTheAttachedCurrency()
        {
            var json = await Api.Json(HttpMethod.Post, "api/v1/transactions/distribute", ("TokenId", "gartavia.gem"), ("Amount", "1"), ("Auth", "bob-api-key"));
            var viewModel = json.GetProperty("viewModel");
            var aggregate = (AggregateTransaction)Transaction.FromPayload(viewModel.GetProperty("payload").GetString());
            // The first inner transfer holds the fee in the network currency as its only mosaic.
            var currency = ((TransferTransaction)aggregate.InnerTransactions[0]).Mosaics.Single();

            Assert.Equal(new NamespaceId("prx.xpx").Id, currency.Id.Id);
            Assert.True(currency.Amount > 0);
            // The fee is the raw amount over 1e6, checked to 9 decimal places. A raw amount of
            // 25000 would report 0.025.
            Assert.Equal(currency.Amount / 1e6, viewModel.GetProperty("fee").GetDouble(), 9);
            Assert.Equal(2, aggregate.Version);
        }

        [Fact]
        public async Task GetTransaction_AnswersWaitForAnUnknownHash()
        {
            // The hash is not known to the node.
            var json = await Api.Json(HttpMethod.Get, "api/v1/transactions/ABCDEF");

            // The reply is a failure with status "wait" in the Unconfirmed group, not an error
            // status.
            Assert.False(json.GetProperty("success").GetBoolean());
            Assert.Equal("wait", json.GetProperty("viewModel").GetProperty("status").GetString());
            Assert.Equal("Unconfirmed", json.GetProperty("viewModel").GetProperty("group").GetString());
        }

        [Fact]
        public async Task UnknownPlayerKey_IsRefused()
        {
            var token = await Api.GetToken();

            // A valid bearer token with an Auth key that matches no player gets 403.
            Assert.Equal(HttpStatusCode.Forbidden, (await Api.Send(HttpMethod.Post, "api/v1/transactions/airdrop", token, ("TokenId", "gartavia.gold"), ("Amount", "1"), ("Auth", "nobody"))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await Api.Send(HttpMethod.Get, "api/v1/users/nobody/tokens/gartavia.gold", token)).StatusCode);
            // Looking up an unknown user without any token answers 204 rather than 401.
            Assert.Equal(HttpStatusCode.NoContent, (await Api.Send(HttpMethod.Get, "api/v1/users/nobody", null)).StatusCode);
        }
    }
}
