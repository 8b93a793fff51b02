using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace COPOSWeb.Tests;

/// <summary>
/// The program as it joins itself, over a fresh database made by its own migration. Each factory
/// makes its own database and drops it when disposed.
/// </summary>
public class CoposFactory : WebApplicationFactory<Program>
{
    public const string ServerConnection = "Host=127.0.0.1;Port=5432;Username=copos;Password=copos";
    public string DatabaseName { get; } = "copos_test_" + Guid.NewGuid().ToString("N")[..12];
    public string ConnectionString => ServerConnection + ";Database=" + DatabaseName;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:COPOSWebContext", ConnectionString);
    }

    public T WithContext<T>(Func<COPOSWebContext, T> work)
    {
        using var scope = Services.CreateScope();
        return work(scope.ServiceProvider.GetRequiredService<COPOSWebContext>());
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The app sets Npgsql's timestamp switch in COPOSWebContext's static constructor, which must
        // run before Npgsql is first used: a fixture whose tests were all skipped never started the app.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(COPOSWebContext).TypeHandle);
        NpgsqlConnection.ClearAllPools();
        using var connection = new NpgsqlConnection(ServerConnection + ";Database=postgres");
        connection.Open();
        using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{DatabaseName}\" WITH (FORCE)", connection);
        command.ExecuteNonQuery();
    }
}
