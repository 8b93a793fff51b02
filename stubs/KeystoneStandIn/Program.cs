// STAND-IN for the Keystone sign-in service: it is not the real service. Serves the routes in
// KeystoneStandIn.cs for the accounts in accounts.json (another file: --Accounts <path>).
// Listens where --urls says, e.g. --urls http://127.0.0.1:5100. See README.md.
using KeystoneStandIn;

var builder = WebApplication.CreateBuilder(args);
var accountsPath = builder.Configuration["Accounts"] ?? Path.Combine(AppContext.BaseDirectory, "accounts.json");
var directory = KeystoneDirectory.Load(accountsPath);

var app = builder.Build();
app.MapKeystoneStandIn(directory);
app.Logger.LogInformation("Keystone stand-in: {Count} accounts from {Path}", directory.AccountCount, accountsPath);
app.Run();
