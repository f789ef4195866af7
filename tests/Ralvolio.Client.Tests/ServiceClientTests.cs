/*
 * Drives ServiceClient against the server fixture, over an HttpClient freshly signed in with the
 * password "secret", and checks its mail, document, part-list, raw-request and task endpoints and
 * how it reports errors. Every test builds a new ServiceClient from the server URL and that
 * client. The results are checked in two ways: through what the client returns, and through state
 * the server records, such as SentMails and Drafts. The tests share one Server instance through
 * the "server" collection, which xUnit runs one test at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Graph;
using Ralvolio.Common.Models;
using Xunit;

namespace Ralvolio.Client.Tests
{
    /// <summary>
    /// The collection shares the Server fixture with SignInTests. HttpClientProvider.Instance
    /// returns the same client until DiscardHttpClient is called, so the tests in this collection
    /// must not run in parallel.
    /// </summary>
    [Collection("server")]
    public class ServiceClientTests
    {
        private readonly Server m_Server;

        /// <summary>
        /// xUnit passes in the one Server built for the "server" collection.
        /// </summary>
        public ServiceClientTests(Server server)
        {
            m_Server = server;
        }

        /// <summary>
        /// SignInAsync discards the provider's current client and signs in from a new environment
        /// directory, so each test starts with its own session.
        /// </summary>
        private async Task<ServiceClient> SignedInServiceClientAsync() =>
            new ServiceClient(m_Server.Url.AbsoluteUri, await m_Server.SignInAsync("anna", "secret"));

        [Fact]
        public async Task ApplicationServerInfoAndSettings()
        {
            var service = await SignedInServiceClientAsync();
            var info = await service.ApplicationServerInfo.Request().GetAsync();
            Assert.Equal("Ralvolio Server", info.ProductName);
            // The server reports its short version here. GetServerVersionAsync in SignInTests
            // returns the longer "24.2.1150".
            Assert.Equal("24.2", info.Version);
            // Settings come back already deserialized, so the flag can be read directly as a bool.
            Assert.True((await service.Settings.Request().GetAsync()).DisableFallbackAdminPassword);
        }

        [Fact]
        public async Task MailIsSentAndSavedAsDraft()
        {
            var service = await SignedInServiceClientAsync();
            // The GUID in the subject makes the mail unique, so Assert.Single can find it even
            // though SentMails collects mails from every test that shares the fixture.
            var mail = new RalvolioMail
            {
                ContentType = ContentType.eHtml, Subject = "Offer " + Guid.NewGuid(), Body = "<p>Hi</p>",
                ToRecipients = new List<EmailAddress> { new EmailAddress { Address = "ben@example.test" } }
            };

            // Options are sent as request parameters. Here the request asks the server to keep a
            // copy in sent items.
            await service.Mail.Send.Request(new[] { new Option("saveToSentItems", "true") }).PostAsync(mail);
            var sent = Assert.Single(m_Server.StandIn.SentMails, m => m.Subject == mail.Subject);
            Assert.Equal(ContentType.eHtml, sent.ContentType);
            Assert.Equal("ben@example.test", sent.ToRecipients[0].Address);

            // Passing null options is accepted. The returned id is the key the server used in its
            // Drafts dictionary.
            var draftId = await service.Mail.Draft.Request(null).PostAsync(mail);
            Assert.Equal(mail.Subject, m_Server.StandIn.Drafts[draftId].Subject);
        }

        [Fact]
        public async Task DocumentsAreReadWrittenCheckedOutAndIn()
        {
            var service = await SignedInServiceClientAsync();
            // The DokV indexer selects a document by number. Document 1 exists on the server from
            // the start.
            var readme = await service.DokV[1].Request().GetAsync();
            Assert.Equal("readme.txt", readme.FileName);
            Assert.StartsWith("Welcome", Encoding.UTF8.GetString(readme.Content));

            // PutAsync stores the file name and content under number 7, and the next line reads
            // them back. An empty option list behaves like no options.
            await service.DokV[7].Request().PutAsync(new Document("offer.txt", Encoding.UTF8.GetBytes("price 10")));
            var offer = await service.DokV[7].Request(new List<Option>()).GetAsync();
            var folder = Server.NewEnvironment();
            // Save writes the content under the given folder, using the document's own file name.
            offer.Save(folder);
            Assert.Equal("price 10", File.ReadAllText(Path.Combine(folder, "offer.txt")));
            // A file name that climbs out of the folder with ".." makes Save throw IOException.
            // The next line checks that nothing was written in the parent folder.
            Assert.Throws<IOException>(() => new Document(".." + Path.DirectorySeparatorChar + "escape.txt", new byte[1]).Save(folder));
            Assert.False(File.Exists(Path.Combine(folder, "..", "escape.txt")));

            // Checkout reports success and the user who holds the document, which is the account
            // that signed in.
            var checkout = await service.DokV[7].Checkout.Request().PostAsync();
            Assert.True(checkout.Successful);
            Assert.Equal("anna", checkout.CheckoutUser);
            Assert.True((await service.DokV[7].Checkout.Request().DeleteAsync()).Successful);
            // Releasing a checkout that is no longer held does not throw. It comes back with
            // Successful set to false.
            Assert.False((await service.DokV[7].Checkout.Request().DeleteAsync()).Successful);
        }

        [Fact]
        public async Task PartListDataIsRead()
        {
            var partList = (await SignedInServiceClientAsync()).PartList;
            // A product is returned as a row keyed by column name, so the value has to be turned
            // into a string before it is compared.
            Assert.Equal("Oak table", (await partList.ProductData[101].Request().GetAsync())["PD_NAME"].ToString());
            var chairs = await partList.ProductSearch.Request(new[] { new Option("PD_GROUP", "chairs") }).GetAsync();
            // The search results keep the order the server returned them in, which is why the test
            // compares a sequence and not a set.
            Assert.Equal(new[] { "Oak chair", "Beech chair" }, chairs.Select(p => p["PD_NAME"].ToString()));
            Assert.Equal("Name", (await partList.ProductSearchShowColumns.Request().GetAsync())[0]["label"]);
            Assert.Equal(2, (await partList.ProductionProcesses.Request().GetAsync()).Count);
            Assert.Equal("Board", (await partList.MaterialGroups.Request().GetAsync())[1]["name"].ToString());
            Assert.Equal("A1", (await partList.ProductionCodes.Request().GetAsync())[0]["code"].ToString());
            Assert.Equal(2, (await partList.Units.Request().GetAsync()).Count);
            Assert.Equal("0.5", (await partList.UnitCalculations.Request().GetAsync())[0]["factor"].ToString());
            var allowance = Assert.Single(await partList.AllowanceGroups.Request().GetAsync());
            Assert.Equal("Standard", allowance.Label);
            Assert.Equal(2f, allowance.Edge.Length);
            // A dimension the server leaves out comes back as null, while the dimensions that are
            // set hold float values.
            Assert.Null(allowance.Edge.Thickness);
            Assert.Equal(1f, allowance.Board.Thickness);
        }

        [Fact]
        public async Task GeneralServerRequestsSendTheirContent()
        {
            // One request object is used for all four verbs. The server echoes the method, the
            // path and the body, and the echo shows that the trailing slash of "/custom/path/" is
            // dropped.
            var request = (await SignedInServiceClientAsync()).Server("/custom/path/").Request();
            Assert.Equal("GET /custom/path", (await request.GetAsync()).ResponseMessage);
            Assert.Equal("POST /custom/path {\"a\":1}", (await request.PostAsync("{\"a\":1}")).ResponseMessage);
            Assert.Equal("PUT /custom/path x", (await request.PutAsync("x")).ResponseMessage);
            var deleted = await request.DeleteAsync("y");
            Assert.Equal("DELETE /custom/path y", deleted.ResponseMessage);
            Assert.Equal(200, deleted.HttpStatusCode);
        }

        [Fact]
        public async Task TasksAreQueuedFollowedListedAndCancelled()
        {
            var tasks = (await SignedInServiceClientAsync()).Task;
            var taskId = "export-" + Guid.NewGuid();
            // Two jobs are queued under the same task id, each with its own JSON arguments. The id
            // of each job is kept for later lookups.
            var first = await tasks.Enqueue(taskId).Request(null).PostAsync("{\"year\":2026}");
            var second = await tasks.Enqueue(taskId).Request(null).PostAsync("{}");

            var status = await tasks.Status(first).Request().GetAsync();
            Assert.Equal(first, status.JobId);
            Assert.Equal("{\"year\":2026}", status.Arguments);
            // The first status read reports eEnqueued. The next read of the same job reports
            // eProcessing, so the server moves the job forward each time its status is read.
            Assert.Equal(State.eEnqueued, status.State);
            Assert.Equal(State.eProcessing, (await tasks.Status(first).Request().GetAsync()).State);
            // Jobs lists the ids for the task id in the order they were queued.
            Assert.Equal(new[] { first, second }, await tasks.Jobs(taskId).Request().GetAsync());

            await tasks.Cancel(second).Request().DeleteAsync();
            // A cancelled job then reports eFailed.
            Assert.Equal(State.eFailed, (await tasks.Status(second).Request().GetAsync()).State);
        }

        [Fact]
        public async Task ErrorsBecomeTheClientsExceptions()
        {
            var service = await SignedInServiceClientAsync();
            // A 404 becomes a ResponseException whose message carries both the status code and the
            // server's own text.
            var missing = await Assert.ThrowsAsync<ResponseException>(() => service.DokV[999].Request().GetAsync());
            Assert.Contains("404", missing.Message);
            Assert.Contains("document 999 not found", missing.Message);
            await Assert.ThrowsAsync<ResponseException>(() => service.Task.Cancel("none").Request().DeleteAsync());

            // This failing request also ends in ResponseException. Its message carries what the
            // server answered, here the database identifier.
            var unreadable = await Assert.ThrowsAsync<ResponseException>(() => service.Server("rest/about/dbinfo").Request().GetAsync());
            Assert.Contains("RALVOLIO-DEMO-DB-0001", unreadable.Message);

            HttpClientProvider.Instance.DiscardHttpClient();
            // A new client that never signed in is refused, and the reason shows up in the
            // exception message.
            var anonymous = new ServiceClient(m_Server.Url.AbsoluteUri, HttpClientProvider.Instance.GetHttpClient("anna", Server.NewEnvironment(), m_Server.Url));
            var refused = await Assert.ThrowsAsync<ResponseException>(() => anonymous.Settings.Request().GetAsync());
            Assert.Contains("not signed in", refused.Message);

            HttpClientProvider.Instance.DiscardHttpClient();
            // Port 1 on loopback is where the test expects no listener. The request never gets a
            // response, so it fails with SendRequestException, whose message starts with a line
            // break.
            var closed = new ServiceClient("http://127.0.0.1:1", HttpClientProvider.Instance.GetHttpClient("anna", Server.NewEnvironment(), new Uri("http://127.0.0.1:1/")));
            var unsent = await Assert.ThrowsAsync<SendRequestException>(() => closed.Task.Status("x").Request().GetAsync());
            Assert.StartsWith("\r\n", unsent.Message);
        }

        [Fact]
        public void HttpExceptionMessagesCarryStatusAndInnerMessages()
        {
            var response = new HttpResponseMessage(HttpStatusCode.NotFound) { ReasonPhrase = "No such page" };
            var responseException = new HttpResponseException("Lookup failed.", response);
            // The message is built from the text, a blank line, the status as number and name,
            // another blank line, and the reason phrase.
            Assert.Equal("Lookup failed." + Environment.NewLine + Environment.NewLine + "Http status code: 404 - NotFound"
                + Environment.NewLine + Environment.NewLine + "Http response message: No such page", responseException.Message);
            // When the reason phrase is empty, the message is only the text.
            Assert.Equal("Done.", new HttpResponseException("Done.", new HttpResponseMessage(HttpStatusCode.OK) { ReasonPhrase = "" }).Message);

            var aggregate = new HttpRequestException("Sign-in failed.", new AggregateException(new System.Exception("a"), new System.Exception("b")));
            // The messages of every exception inside an AggregateException are added to the text,
            // one per line.
            Assert.Equal(string.Join(Environment.NewLine, "Sign-in failed.", "a", "b"), aggregate.Message);
            // A single inner exception that is not an aggregate leaves the message as the text
            // alone.
            Assert.Equal("Sign-in failed.", new HttpRequestException("Sign-in failed.", new System.Exception("a")).Message);
            Assert.IsAssignableFrom<Ralvolio.Core.Exception>(aggregate);
        }
    }
}
