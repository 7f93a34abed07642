/*
 * These tests drive the service before and during its one-time initialization, through the shared
 * test host in Api. AlphabeticalOrderer sorts collections by display name and test cases by method
 * name, and parallel runs are off, so the "1 Uninitialized" collection runs before "2 Jobs", and
 * its methods run in Step1, Step2, Step3 order. Step3's initialization persists in the static host
 * for every later collection. Any earlier test that initialized the service, including the
 * short-key post in Step2, would make Step3 fail, because Step3 expects its first post to succeed.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Gartavia.Models.Enums;
using Gartavia.Services.Interface;
using Xunit;

namespace Gartavia.Tests
{
    /// <summary>
    /// Runs first and in order: the service is uninitialized until Step3.
    /// </summary>
    [Collection("1 Uninitialized")]
    public class InitializationTests
    {
        [Fact]
        public async Task Step1_GetRoot_ShowsTheFormWhileUninitialized()
        {
            // No bearer is sent. The root page serves the form with a privateKey field only while
            // the service is uninitialized; Step3 expects Forbidden for the same GET afterwards.
            var response = await Api.Client.GetAsync("/");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("name=\"privateKey\"", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Step2_EndpointsRefuseWhileUninitialized()
        {
            // Each call carries the placeholder bearer "any" because no token exists yet. The
            // asserts expect BadRequest or the not-initialized text, not an authorization failure.
            var token = await Api.Send(HttpMethod.Get, "api/v1/tokens/gartavia.gold", "any");
            var airdrop = await Api.Send(HttpMethod.Post, "api/v1/transactions/airdrop", "any", ("TokenId", "gartavia.gold"), ("Amount", "1"), ("Auth", "alice-api-key"));
            var node = await Api.Send(HttpMethod.Patch, "api/v1/nodes/mainnet", "any");
            // This post has a three-character private key and no node field. It must be refused
            // with BadRequest and must leave the service uninitialized.
            var shortKey = await Api.Send(HttpMethod.Post, "/", null, ("privateKey", "ABC"), ("salt", Api.Salt));

            Assert.Equal(HttpStatusCode.BadRequest, token.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, airdrop.StatusCode);
            Assert.Contains("not initialized", await airdrop.Content.ReadAsStringAsync());
            Assert.Equal("error. not initialized.", await node.Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.BadRequest, shortKey.StatusCode);
        }

        [Fact]
        public async Task Step3_PostRoot_InitializesOnceAndAnswersTheKeyPage()
        {
            // The first post stores Api.Token from the key page. The second post names testnet,
            // must be refused, and must leave the active node at Staging2.
            var response = await Api.Initialize("staging2");
            var again = await Api.Initialize("testnet");
            var form = await Api.Client.GetAsync("/");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotEmpty(Api.Token);
            // The token was scraped from the page as 64 lowercase hex digits by Api.Initialize.
            // The service itself must accept it as the bearer.
            Assert.True(Api.Service<IInitializationService>().CheckIfCorrectBearer(Api.Token));
            Assert.Equal(ENode.Staging2, Api.Service<IInitializationService>().GetActiveNode());
            Assert.Equal(HttpStatusCode.Forbidden, again.StatusCode);
            Assert.Equal("Already initialized!", await again.Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.Forbidden, form.StatusCode);
        }
    }
}
