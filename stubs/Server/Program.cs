/*
 * Stand-in server for the outside servers that the API calls: the Gartavia platform API, a Sirius
 * Chain node's REST API and Seq's event intake, all on one address. It answers from data.json
 * beside it and from what it is sent; announced transactions live in memory only.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;

namespace Gartavia.Stubs.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the server; args take the usual host options, such as --urls.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var users = data["users"].AsArray();
            var tokens = data["tokens"].AsArray();
            var networkType = Enum.Parse<NetworkType>((string)data["networkType"]);
            var transactions = new ConcurrentDictionary<string, JsonObject>();
            long height = 1;

            JsonNode User(string key, string value) => users.FirstOrDefault(u => (string)u[key] == value);
            JsonNode Token(string tokenId) => tokens.FirstOrDefault(t => (string)t["tokenId"] == tokenId);
            IResult Found(JsonNode node) => node == null ? Results.NotFound() : Results.Json(node);
            JsonNode Holding(JsonNode user, string tokenId)
            {
                var amount = user?["balances"]?[tokenId];
                var token = Token(tokenId);
                return amount == null || token == null ? null : new JsonObject
                {
                    ["tokenId"] = tokenId,
                    ["symbol"] = (string)token["symbol"],
                    ["name"] = (string)token["name"],
                    ["amount"] = (double)amount
                };
            }
            IResult Notice(HttpRequest request, string kind)
            {
                if (User("userId", request.Query["userId"]) == null)
                    return Results.NotFound();
                Console.WriteLine($"Platform notice {kind}: {request.QueryString}");
                return Results.Ok();
            }

            // The Gartavia platform API.
            app.MapGet("tokens/{tokenId}", (string tokenId) => Found(Token(tokenId)));
            app.MapGet("apikeys/{auth}/publickey", (string auth) => Found(User("apikey", auth)?["publicKey"]));
            app.MapGet("apikeys/{auth}/user", (string auth) =>
            {
                var user = User("apikey", auth);
                return Found(user == null ? null : new JsonObject
                {
                    ["userId"] = (string)user["userId"],
                    ["username"] = (string)user["username"],
                    ["profilePicture"] = (string)user["profilePicture"]
                });
            });
            app.MapGet("wallets/{publicKey}/tokens", (string publicKey) =>
            {
                var user = User("publicKey", publicKey);
                return Found(user == null ? null : new JsonArray(user["balances"].AsObject().Select(b => Holding(user, b.Key)).ToArray()));
            });
            app.MapGet("wallets/{publicKey}/tokens/{tokenId}", (string publicKey, string tokenId) => Found(Holding(User("publicKey", publicKey), tokenId)));
            app.MapPost("transactions/receive", (HttpRequest request) => Notice(request, "receive"));
            app.MapPost("transactions/exchange", (HttpRequest request) => Notice(request, "exchange"));

            // The Sirius Chain node's REST API.
            app.MapGet("network", () => Results.Json(new { name = networkType.ToString() }));
            app.MapGet("block/1", () => Results.Json(new { generationHash = (string)data["generationHash"] }));
            app.MapGet("account/{address}", (string address) =>
            {
                var user = users.FirstOrDefault(u => Address.CreateFromPublicKey((string)u["publicKey"], networkType).Plain == address);
                return Found(user == null ? null : new JsonObject { ["address"] = address, ["publicKey"] = (string)user["publicKey"] });
            });
            app.MapPut("transaction", (JsonObject body) =>
            {
                var payload = (string)body["payload"];
                var hash = Convert.ToHexString(SHA256.HashData(Convert.FromHexString(payload)));
                // A real Sirius node keeps an announced transaction unconfirmed until a block
                // takes it. This stub records it as confirmed with status Success at once, with a
                // height that goes up by one for each announcement, so a status query made
                // straight after announcing already finds it confirmed.
                transactions[hash] = new JsonObject
                {
                    ["group"] = "confirmed",
                    ["status"] = "Success",
                    ["hash"] = hash,
                    ["deadline"] = Transaction.FromPayload(payload).Deadline.Ticks,
                    ["height"] = Interlocked.Increment(ref height)
                };
                Console.WriteLine($"Node announced {hash}");
                return Results.Json(new { message = $"packet {hash} was pushed to the network via PUT /transaction" });
            });
            app.MapGet("transaction/{hash}/status", (string hash) => Found(transactions.GetValueOrDefault(hash.ToUpperInvariant())));

            // Seq's intake: one event a line.
            app.MapPost("api/events/raw", async (HttpRequest request) =>
            {
                var events = await new StreamReader(request.Body).ReadToEndAsync();
                foreach (var line in events.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                    Console.WriteLine($"Seq event: {line}");
                return Results.Json(new { }, statusCode: StatusCodes.Status201Created);
            });

            return app;
        }
    }
}
