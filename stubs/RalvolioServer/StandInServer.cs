// Stand-in for the Ralvolio server: answers every URL that Ralvolio.Client uses, keeps what is
// sent to it in memory and reads its part-list, settings and first documents from data.json.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Ralvolio.Common.Models;

namespace RalvolioServer;

public class StandInServer
{
    public record User(string Name, string PasswordHash, string? IdpIdentifier);

    public record StoredDocument(string FileName, byte[] Content);

    public record Job(string TaskId, JobStatus Status);

    private readonly JsonObject m_Data;
    private readonly string? m_CompanyPasswordHash;
    private WebApplication? m_App;

    public ConcurrentDictionary<string, User> Users { get; } = new(StringComparer.OrdinalIgnoreCase);
    public ConcurrentDictionary<string, string> Sessions { get; } = new();
    public ConcurrentDictionary<string, string> UserTokens { get; } = new();
    public ConcurrentDictionary<string, bool> DeviceTokens { get; } = new();
    public ConcurrentDictionary<int, StoredDocument> Documents { get; } = new();
    public ConcurrentDictionary<int, string> Checkouts { get; } = new();
    public ConcurrentQueue<RalvolioMail> SentMails { get; } = new();
    public ConcurrentDictionary<string, RalvolioMail> Drafts { get; } = new();
    public ConcurrentDictionary<string, Job> Jobs { get; } = new();

    /// <summary>
    /// Users come as NAME:PASSWORD[:IDP]; only the SHA-256 of each password is kept, in lowercase
    /// hex as the client sends it.
    /// </summary>
    public StandInServer(IEnumerable<string> users, string? companyPassword)
    {
        foreach (var user in users)
        {
            var parts = user.Split(':');
            Users[parts[0]] = new User(parts[0], Hash(parts[1]), parts.Length > 2 ? parts[2] : null);
        }

        m_CompanyPasswordHash = companyPassword == null ? null : Hash(companyPassword);
        m_Data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!.AsObject();
        foreach (var document in m_Data["documents"]!.AsArray())
        {
            Documents[(int)document!["id"]!] = new StoredDocument((string)document["fileName"]!, Convert.FromBase64String((string)document["content"]!));
        }
    }

    public static string Hash(string password) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();

    public void Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        m_App = builder.Build();
        MapAuth(m_App);
        MapData(m_App);
        m_App.StartAsync().GetAwaiter().GetResult();
    }

    public void WaitForShutdown() => m_App!.WaitForShutdown();

    public void Stop() => m_App?.StopAsync().GetAwaiter().GetResult();

    private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    private bool CompanyLoginRequired(HttpContext context) =>
        m_CompanyPasswordHash != null && !DeviceTokens.ContainsKey(context.Request.Cookies["deviceToken"] ?? "");

    /// <summary>
    /// The user of the request's session; a lasting userToken opens a new session when the session
    /// cookie is unknown.
    /// </summary>
    private string? SessionUser(HttpContext context)
    {
        if (Sessions.TryGetValue(context.Request.Cookies["JSESSIONID"] ?? "", out var user)) return user;
        if (!UserTokens.TryGetValue(context.Request.Cookies["userToken"] ?? "", out user)) return null;
        var session = NewToken();
        Sessions[session] = user;
        context.Response.Cookies.Append("JSESSIONID", session, new CookieOptions { Path = "/", HttpOnly = true });
        return user;
    }

    private void MapAuth(WebApplication app)
    {
        app.MapGet("/rest/auth/state/1", (HttpContext context) =>
            Results.Json(new { companyLoginRequired = CompanyLoginRequired(context), userLoginRequired = SessionUser(context) == null }));

        app.MapPost("/rest/auth/device", async (HttpContext context) =>
        {
            var form = await context.Request.ReadFormAsync();
            if (m_CompanyPasswordHash == null || form["password"] != m_CompanyPasswordHash)
                return Results.Json(new { success = false }, statusCode: StatusCodes.Status401Unauthorized);
            var token = NewToken();
            DeviceTokens[token] = true;
            context.Response.Cookies.Append("deviceToken", token, new CookieOptions { Path = "/", Expires = DateTimeOffset.UtcNow.AddYears(1) });
            return Results.Json(new { success = true });
        });

        app.MapPost("/rest/auth/login", async (HttpContext context) =>
        {
            var form = await context.Request.ReadFormAsync();
            if (CompanyLoginRequired(context))
                return Results.Json(new { loggedIn = false }, statusCode: StatusCodes.Status403Forbidden);
            if (!Users.TryGetValue(form["user"].ToString(), out var user) || user.PasswordHash != form["pass"])
                return Results.Json(new { loggedIn = false }, statusCode: StatusCodes.Status401Unauthorized);
            var session = NewToken();
            Sessions[session] = user.Name;
            context.Response.Cookies.Append("JSESSIONID", session, new CookieOptions { Path = "/", HttpOnly = true });
            if (form["remember"] == "true")
            {
                var token = NewToken();
                UserTokens[token] = user.Name;
                context.Response.Cookies.Append("userToken", token, new CookieOptions { Path = "/", Expires = DateTimeOffset.UtcNow.AddDays(30) });
            }
            return Results.Json(new { loggedIn = true });
        });

        app.MapGet("/rest/auth/logout", (HttpContext context) =>
        {
            Sessions.TryRemove(context.Request.Cookies["JSESSIONID"] ?? "", out _);
            UserTokens.TryRemove(context.Request.Cookies["userToken"] ?? "", out _);
            context.Response.Cookies.Delete("JSESSIONID", new CookieOptions { Path = "/" });
            context.Response.Cookies.Delete("userToken", new CookieOptions { Path = "/" });
            return Results.Json(new { loggedIn = false });
        });

        app.MapGet("/rest/auth/info/1", (HttpContext context) =>
        {
            var name = SessionUser(context);
            if (name == null) return Results.Json(new { loggedin = false });
            var user = Users[name];
            return Results.Json(new Dictionary<string, object>
            {
                ["loggedin"] = true, ["USR_NAME"] = user.Name, ["idpIdentifier"] = user.IdpIdentifier ?? "", ["CAN_LIVE"] = true
            });
        });

        app.MapPost("/rest/auth/token", (HttpContext context) =>
            SessionUser(context) == null ? Results.Unauthorized() : Results.Text(NewToken()));

        app.MapGet("/rest/about/dbinfo", () => Results.Text((string)m_Data["databaseIdentifier"]!));

        app.MapGet("/rest/about/meta", () =>
            Results.Json(new Dictionary<string, object> { ["SERVER_ENV_INFO"] = new Dictionary<string, string> { ["BUILD_VERSION"] = (string)m_Data["buildVersion"]! } }));
    }

    /// <summary>
    /// Everything below /app and /rest/documents needs a signed-in session.
    /// </summary>
    private void MapData(WebApplication app)
    {
        app.Use(async (context, next) =>
        {
            var path = context.Request.Path.Value ?? "";
            if ((path.StartsWith("/app/") || path.StartsWith("/rest/documents")) && SessionUser(context) == null)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                await context.Response.WriteAsync("{\"error\":\"not signed in\"}");
                return;
            }
            await next();
        });

        app.MapGet("/app/cs/ServerInfo", () => Results.Json(m_Data["serverInfo"]));

        app.MapPost("/app/cs/mail/send", async (HttpContext context) =>
        {
            SentMails.Enqueue((await context.Request.ReadFromJsonAsync<RalvolioMail>())!);
            return Results.Ok();
        });

        app.MapPost("/app/cs/mail/draft", async (HttpContext context) =>
        {
            var id = NewToken();
            Drafts[id] = (await context.Request.ReadFromJsonAsync<RalvolioMail>())!;
            return Results.Text(id);
        });

        app.MapGet("/rest/documents/{id:int}", (int id) =>
            Documents.TryGetValue(id, out var document)
                ? Results.Json(new { fileName = document.FileName, content = document.Content })
                : Results.NotFound(new { error = $"document {id} not found" }));

        app.MapPut("/rest/documents/{id:int}", async (int id, HttpContext context) =>
        {
            var body = JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync())!;
            Documents[id] = new StoredDocument((string)body["fileName"]!, Convert.FromBase64String((string)body["content"]!));
            return Results.Ok();
        });

        app.MapPost("/rest/documents/{id:int}/checkout", (int id, HttpContext context) =>
        {
            var user = SessionUser(context)!;
            if (!Documents.ContainsKey(id)) return Results.NotFound(new { error = $"document {id} not found" });
            var holder = Checkouts.GetOrAdd(id, user);
            return Results.Json(new
            {
                checkoutUser = holder, successful = holder == user, checkoutDatetime = DateTime.UtcNow.ToString("s"),
                message = holder == user ? "Checked out." : $"Checked out by {holder}."
            });
        });

        app.MapDelete("/rest/documents/{id:int}/checkout", (int id, HttpContext context) =>
        {
            var user = SessionUser(context)!;
            var released = Checkouts.TryGetValue(id, out var holder) && holder == user && Checkouts.TryRemove(id, out _);
            return Results.Json(new { checkoutUser = released ? null : holder, successful = released, message = released ? "Checked in." : "Not checked out by you." });
        });

        app.MapGet("/app/py/part-list/product-data/{id:int}", (int id) =>
        {
            var product = m_Data["products"]!.AsArray().FirstOrDefault(p => (int)p!["PD_ID"]! == id);
            return product == null ? Results.NotFound(new { error = $"product {id} not found" }) : Results.Json(product);
        });

        // Each query option keeps the products whose field of that name contains its value.
        app.MapGet("/app/py/part-list/product-search", (HttpContext context) =>
            Results.Json(m_Data["products"]!.AsArray().Where(p => context.Request.Query.All(option =>
                p![option.Key]?.ToString().Contains(option.Value.ToString(), StringComparison.OrdinalIgnoreCase) == true))));

        foreach (var (segment, key) in new[]
        {
            ("product-search-show-columns", "productSearchShowColumns"), ("production-processes", "productionProcesses"),
            ("material-groups", "materialGroups"), ("production-codes", "productionCodes"), ("units", "units"),
            ("unit-calculations", "unitCalculations"), ("allowance-groups", "allowanceGroups")
        })
        {
            app.MapGet("/app/py/part-list/" + segment, () => Results.Json(m_Data[key]));
        }

        app.MapGet("/app/cs/resources/settings", () => Results.Json(m_Data["settings"]));

        app.MapPost("/app/cs/tasks/enqueue/{taskId}", async (string taskId, HttpContext context) =>
        {
            var arguments = await new StreamReader(context.Request.Body).ReadToEndAsync();
            var jobId = NewToken();
            Jobs[jobId] = new Job(taskId, new JobStatus(jobId, DateTime.UtcNow, arguments, State.eEnqueued));
            return Results.Text(jobId);
        });

        // Each look at a job moves it one state on, from eEnqueued to eSucceeded.
        app.MapGet("/app/cs/tasks/status/{jobId}", (string jobId) =>
        {
            if (!Jobs.TryGetValue(jobId, out var job)) return Results.NotFound(new { error = $"job {jobId} not found" });
            var status = job.Status;
            if (status.State < State.eSucceeded)
                Jobs[jobId] = job with { Status = new JobStatus(status.JobId, status.CreatedAt, status.Arguments, status.State + 1) };
            return Results.Json(status);
        });

        app.MapGet("/app/cs/tasks/jobs/{taskId}", (string taskId) =>
            Results.Json(Jobs.Values.Where(job => job.TaskId == taskId).OrderBy(job => job.Status.CreatedAt).Select(job => job.Status.JobId)));

        app.MapDelete("/app/cs/tasks/cancel/{jobId}", (string jobId) =>
        {
            if (!Jobs.TryGetValue(jobId, out var job)) return Results.NotFound(new { error = $"job {jobId} not found" });
            Jobs[jobId] = job with { Status = new JobStatus(jobId, job.Status.CreatedAt, job.Status.Arguments, State.eFailed) };
            return Results.Ok();
        });

        // Any other path: the general server request, answered with what was asked.
        app.Map("/{**path}", async (string? path, HttpContext context) =>
        {
            var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            return Results.Json(new { httpStatusCode = 200, responseMessage = $"{context.Request.Method} /{path} {body}".TrimEnd() });
        });
    }
}
