/*
 * Checks the rules of the SDK's models in isolation, with no shared SDK or server. The tests cover
 * how flattened bracket keys become nested JSON, which queued requests a table hands out, how
 * store links yield a product id, and how the config endpoint is joined. The class is not in the
 * "Sdk" collection, so it takes no fixture.
 */
using ObleNex.Controllers;
using ObleNex.Models;
using ObleNex.Models.Database;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Requests;
using Xunit;

namespace ObleNex.Tests
{
    /// <summary>
    /// Rules of the models the requests and ads are built on.
    /// </summary>
    public class ModelRuleTests
    {
        [Fact]
        public void DictionaryToJson_NestsBracketedKeys_KeepsStringLeaves_AndEmptiesMarkers()
        {
            // Each key names a path into nested objects, such as user, then gdpr, then timestamp.
            // All values start as strings.
            var fields = new Dictionary<string, string>
            {
                { "user[gdpr][s(message_version)]", "01" },
                { "user[gdpr][timestamp]", "01" },
                { "user[coppa][is_coppa]", "True" },
                { "request[placements]", "[\"MAIN\"]" },
                { "user[gdpr][empty]", "---EMPTY---_JSON--VALUE--" },
                { "user[gdpr][null]", "---NULL---_JSON--VALUE--" },
            };

            string json = JsonDictionaryModel.DictionaryToJson(fields).ToJsonString();

            // The expected text shows the rules. s(...) around a key keeps its value a string
            // ("01"). Other numeric or boolean text is typed, so "01" becomes 1 and "True" becomes
            // true. Text holding a JSON array becomes an array. Both markers become an empty
            // string. Keys keep their insertion order.
            Assert.Equal("{\"user\":{\"gdpr\":{\"message_version\":\"01\",\"timestamp\":1,\"empty\":\"\",\"null\":\"\"},\"coppa\":{\"is_coppa\":true}},\"request\":{\"placements\":[\"MAIN\"]}}", json);
        }

        [Fact]
        public void DbTable_HandsOutOnlyNewRequestsThatAreDue_AndKeepsTheFirstOfAnId()
        {
            var table = new DbTable<RequestBase>();
            var due = new TpatRequest();
            var later = new TpatRequest { When = DateTime.UtcNow.AddMinutes(5) };
            var sent = new TpatRequest { State = NetworkRequestState.SENT };
            // This second add reuses due's Id, and the table must keep the first request given for
            // that id.
            table.AddRequest(due.Id, due);
            table.AddRequest(due.Id, new TpatRequest());
            table.AddRequest(later.Id, later);
            table.AddRequest(sent.Id, sent);

            // Of the three ids, later is not due for five minutes and sent is already SENT, so
            // only due is handed out.
            Assert.Same(due, Assert.Single(table.GetPendingRequests()));
        }

        [Fact]
        public void StoreLinks_GiveTheirProductId_OtherLinksNone()
        {
            // A product id is read from a store detail path and from a ms-windows-store link's
            // ProductId query. The same path on another host, or a store page without an id, gives
            // false.
            Assert.True(RegexModels.GetProductId(new Uri("https://apps.microsoft.com/detail/9NBLGGH4NNS1?hl=en"), out string productId));
            Assert.Equal("9NBLGGH4NNS1", productId);
            Assert.True(RegexModels.GetProductId(new Uri("ms-windows-store://pdp/?ProductId=9WZDNCRFHVJL"), out productId));
            Assert.Equal("9WZDNCRFHVJL", productId);
            Assert.False(RegexModels.GetProductId(new Uri("https://ads.example/detail/9NBLGGH4NNS1"), out _));
            Assert.False(RegexModels.GetProductId(new Uri("https://www.microsoft.com/store/apps"), out _));
        }

        [Fact]
        public void ConfigEndpoint_JoinsTheApiEndpointWithOneSlash()
        {
            var endpoints = new EndpointController();
            // With nothing configured, the endpoint is the default API host plus /config.
            Assert.Equal("https://config.ads.example/config", endpoints.ConfigEndpoint);

            // The given URL ends in a slash, yet the result has a single slash before config.
            endpoints.AddConfigPathToUrl("http://127.0.0.1:8080/");
            Assert.Equal("http://127.0.0.1:8080/config", endpoints.ConfigEndpoint);
            // Whitespace-only input is ignored and leaves the previous endpoint in place.
            endpoints.AddConfigPathToUrl("   ");
            Assert.Equal("http://127.0.0.1:8080/config", endpoints.ConfigEndpoint);
        }
    }
}
