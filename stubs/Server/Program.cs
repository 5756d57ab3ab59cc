// Stand-in for the web service at NV's base address. HEAD /release/{version}/ answers 200 for the
// latest version (the setting Latest) and 401 for any other; POST /login is a sign-in stand-in that
// hands any non-empty e-mail and password a new token; /license is a licence-server stand-in that
// always refuses; POST /result keeps a result that has a TestGuid and a Score and answers its new id.
using System.Collections.Concurrent;
using System.Text.Json;

var app = WebApplication.Create(args);
var latest = app.Configuration["Latest"];
var results = new ConcurrentDictionary<int, string>();
var lastId = 0;

app.MapMethods("/release/{version}/", ["HEAD"], (string version) =>
    version == latest ? Results.Ok() : Results.Unauthorized());

app.MapPost("/login", (HttpContext context, Dictionary<string, string?> body) =>
{
    if (string.IsNullOrEmpty(body.GetValueOrDefault("Email")) || string.IsNullOrEmpty(body.GetValueOrDefault("Password")))
        return Results.Unauthorized();
    context.Response.Headers.Authorization = Guid.NewGuid().ToString("N");
    return Results.Ok();
});

app.MapMethods("/license", ["POST", "DELETE"], () => Results.StatusCode(StatusCodes.Status403Forbidden));

app.MapPost("/result", (JsonElement result) =>
{
    if (!result.TryGetProperty("TestGuid", out var testGuid) || string.IsNullOrEmpty(testGuid.GetString())
        || !result.TryGetProperty("Score", out var score) || score.ValueKind != JsonValueKind.Object)
        return Results.Text("FailedValidation");
    var id = Interlocked.Increment(ref lastId);
    results[id] = result.GetRawText();
    return Results.Json(id.ToString());
});

app.Run();
