// Stand-in for the game's servers: one app for every host the game names (*.example), reached in
// proxy form (HTTP_PROXY). Prints "GameServer listening on <url>" once it is bound.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
var app = builder.Build();
var server = new GameServer();
app.Run(server.Handle);
await app.StartAsync();
foreach (var url in app.Urls)
{
    Console.WriteLine("GameServer listening on " + url);
}
await app.WaitForShutdownAsync();
