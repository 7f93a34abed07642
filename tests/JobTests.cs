using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;
using Xunit;

namespace Gartavia.Tests
{
    /// <summary>
    /// One test a job, through the API with the stand-in server's data.
    /// </summary>
    [Collection("2 Jobs")]
    public class JobTests
    {
        [Fact]
        public async Task PatchNodes_SwitchesTheNode()
        {
            // Only the answer to the switch to mainnet is checked. The second call switches to
            // testnet, and its answer is ignored.
            var response = await Api.Send(HttpMethod.Patch, "api/v1/nodes/mainnet", await Api.GetToken());
            await Api.Send(HttpMethod.Patch, "api/v1/nodes/testnet", Api.Token);

            Assert.Equal("You are now using Mainnet node", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GetToken_AnswersTheTokenDetails()
        {
            var json = await Api.Json(HttpMethod.Get, "api/v1/tokens/gartavia.gold");
            // This request repeats the same GET with a foreign Origin header and the valid bearer.
            // The CORS answer must not allow credentials for that origin.
            var crossSite = new HttpRequestMessage(HttpMethod.Get, "api/v1/tokens/gartavia.gold");
            crossSite.Headers.Add("Origin", "http://other.example");
            crossSite.Headers.TryAddWithoutValidation("Authorization", "Bearer " + Api.Token);
            var crossSiteResponse = await Api.Client.SendAsync(crossSite);

            Assert.True(json.GetProperty("success").GetBoolean());
            Assert.Equal("GOLD", json.GetProperty("viewModel").GetProperty("symbol").GetString());
            Assert.False(crossSiteResponse.Headers.Contains("Access-Control-Allow-Credentials"));
        }

        [Fact]
        public async Task GetUserToken_AnswersTheWalletAmount()
        {
            var json = await Api.Json(HttpMethod.Get, "api/v1/users/alice-api-key/tokens/gartavia.gem");

            // The JSON number is read as a double, so 12 compares as 12.0.
            Assert.Equal(12, json.GetProperty("viewModel").GetProperty("amount").GetDouble());
        }

        [Fact]
        public async Task GetUserTokens_AnswersTheWalletTokens()
        {
            var json = await Api.Json(HttpMethod.Get, "api/v1/users/alice-api-key/tokens");

            // The sequence must match in order. The third id is in the 16-hex-digit form that
            // MosaicId takes, not a namespace name.
            Assert.Equal(new[] { "gartavia.gold", "gartavia.gem", "1F3A5C7E9B2D4F60" },
                json.GetProperty("viewModel").EnumerateArray().Select(t => t.GetProperty("tokenId").GetString()));
        }

        [Fact]
        public async Task GetUser_AnswersTheIdentityWithThePictureAddress()
        {
            var json = await Api.Json(HttpMethod.Get, "api/v1/users/alice-api-key");

            Assert.Equal("1001", json.GetProperty("userId").GetString());
            // The picture address is built on the same host and port that the Airdrop test queries
            // directly.
            Assert.Equal("http://127.0.0.1:5181/storage/users/alice/alice.png", json.GetProperty("profilePicture").GetString());
        }

        [Fact]
        public async Task Airdrop_AnnouncesATransfer()
        {
            var json = await Api.Json(HttpMethod.Post, "api/v1/transactions/airdrop", ("TokenId", "gartavia.gold"), ("Amount", "5"), ("Auth", "alice-api-key"));

            var hash = json.GetProperty("viewModel").GetProperty("hash").GetString();
            var onNode = await new HttpClient().GetAsync($"http://127.0.0.1:5181/transaction/{hash}/status");

            Assert.True(json.GetProperty("success").GetBoolean());
            Assert.Equal("TRANSFER", json.GetProperty("viewModel").GetProperty("type").GetString());
            Assert.Equal(0, json.GetProperty("viewModel").GetProperty("status").GetInt32());
            Assert.Equal(HttpStatusCode.OK, onNode.StatusCode);
        }

        [Fact]
        public async Task Distribute_AnswersAClaimAggregateForThePlayer()
        {
            var json = await Api.Json(HttpMethod.Post, "api/v1/transactions/distribute", ("TokenId", "gartavia.gold"), ("Amount", "2"), ("Auth", "alice-api-key"));
            // The signed payload is read back by Transaction.FromPayload, which skips the 64-byte
            // signature, so the test can inspect the inner transactions.
            var aggregate = (AggregateTransaction)Transaction.FromPayload(json.GetProperty("viewModel").GetProperty("payload").GetString());
            // On a server whose locale writes decimals with a comma, the platform still gets 2.5.
            var (culture, defaultCulture) = (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture);
            // Both the current culture and the default thread culture are set, so threads that
            // serve the request also parse "2,5" as 2.5. Both are restored right after the call.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var printed = await Api.Printed(() => Api.Json(HttpMethod.Post, "api/v1/transactions/distribute", ("TokenId", "gartavia.gold"), ("Amount", "2,5"), ("Auth", "alice-api-key")));
            (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture) = (culture, defaultCulture);

            Assert.True(json.GetProperty("success").GetBoolean());
            // The requested Amount of 2 appears unscaled as 2 in the single mosaic of the last
            // inner transfer.
            Assert.Equal(2UL, aggregate.InnerTransactions.OfType<TransferTransaction>().Last().Mosaics.Single().Amount);
            Assert.Contains("&incomingTokenAmount=2.5&", printed);
        }

        [Fact]
        public async Task Exchange_AnswersAnExchangeAggregate()
        {
            var json = await Api.Json(HttpMethod.Post, "api/v1/transactions/exchange", ("DeveloperToken", "gartavia.gold"), ("DeveloperTokenAmount", "3"), ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "4"), ("Auth", "alice-api-key"));

            Assert.True(json.GetProperty("success").GetBoolean());
            Assert.Equal("AGGREGATECOMPLETE", json.GetProperty("viewModel").GetProperty("type").GetString());
        }

        [Fact]
        public async Task Receive_AnswersAReceiveAggregate()
        {
            // Printed returns only the printed text, so the answer is captured from inside the
            // lambda.
            var json = default(System.Text.Json.JsonElement);
            var printed = await Api.Printed(async () => json = await Api.Json(HttpMethod.Post, "api/v1/transactions/receive", ("DeveloperToken", "gartavia.gold"), ("DeveloperTokenAmount", "9"), ("GamerToken", "gartavia.gem"), ("GamerTokenAmount", "1"), ("Auth", "bob-api-key")));

            Assert.True(json.GetProperty("success").GetBoolean());
            Assert.Equal("AGGREGATECOMPLETE", json.GetProperty("viewModel").GetProperty("type").GetString());
            // bob-api-key maps to userId 1002. The notice is expected to name gartavia.gem as both
            // the incoming and the outgoing token, with an incoming amount of 0 and an outgoing
            // amount of 1, matching GamerTokenAmount.
            Assert.Contains("userId=1002&incomingToken=gartavia.gem&outgoingToken=gartavia.gem&", printed);
            Assert.Contains("&incomingTokenAmount=0&outgoingTokenAmount=1", printed);
        }

        [Fact]
        public async Task GetTransaction_FindsAnAnnouncedTransfer()
        {
            var airdrop = await Api.Json(HttpMethod.Post, "api/v1/transactions/airdrop", ("TokenId", "gartavia.gem"), ("Amount", "1"), ("Auth", "bob-api-key"));
            var hash = airdrop.GetProperty("viewModel").GetProperty("hash").GetString();

            var json = await Api.Json(HttpMethod.Get, $"api/v1/transactions/{hash}");

            Assert.Equal("Transaction found!", json.GetProperty("message").GetString());
            Assert.Equal("confirmed", json.GetProperty("viewModel").GetProperty("group").GetString());
            Assert.Equal(hash, json.GetProperty("viewModel").GetProperty("hash").GetString());
        }

        [Fact]
        public async Task PostGame_AnswersItsResponse()
        {
            // This request has no bearer and a path without the api prefix. It is expected to
            // answer 200 while its body reports "success":false.
            var response = await Api.Send(HttpMethod.Post, "v1/games/7", null);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("\"success\":false", await response.Content.ReadAsStringAsync());
        }
    }
}
