using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Renvato.Common.Info;
using Renvato.Common.Model;
using Renvato.Common.Tests;

/// <summary>
/// Starts the stand-in web service on a free loopback port, latest version 2.0, and points
/// RENVATO_API at it.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    readonly Process server;

    public ServerFixture()
    {
        var port = FreePort();
        server = Process.Start("dotnet", $"\"{SystemInfo.AppPath}Server.dll\" --urls http://127.0.0.1:{port} --Latest 2.0")!;
        Address = $"http://127.0.0.1:{port}";
        // Polls up to 100 times, 200 ms apart, which is about 20 seconds, until a TCP connection
        // succeeds.
        for (var tries = 0; !Answers(port); tries++)
        {
            if (tries == 100) throw new TimeoutException("The stand-in server did not start");
            Thread.Sleep(200);
        }
        // Set only after the server answers, so no client call reaches a port that is not yet
        // listening.
        Environment.SetEnvironmentVariable("RENVATO_API", Address);
    }

    public string Address { get; }

    public static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the operating system pick a free port; the listener is disposed on return,
        // which frees the port for the server.
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static bool Answers(int port)
    {
        try
        {
            using var client = new TcpClient("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public void Dispose()
    {
        server.Kill();
        server.Dispose();
    }
}

public class ApiTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    [Fact]
    public async Task Update_check_tells_latest_older_and_unreachable_apart()
    {
        Assert.Equal(RenvatoApi.UpdateStatus.NoUpdate, await RenvatoApi.UpdateCheck("2.0"));
        Assert.Equal(RenvatoApi.UpdateStatus.Update, await RenvatoApi.UpdateCheck("1.0"));

        // Nothing listens on a port that was just found free, so the update check must report
        // Error.
        Environment.SetEnvironmentVariable("RENVATO_API", "http://127.0.0.1:" + ServerFixture.FreePort());
        try
        {
            Assert.Equal(RenvatoApi.UpdateStatus.Error, await RenvatoApi.UpdateCheck("2.0"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("RENVATO_API", server.Address);
        }
    }

    [Fact]
    public async Task Login_gives_the_token_or_an_error()
    {
        Assert.Matches("^[0-9a-f]{32}$", await RenvatoApi.Login("user@example.com", "secret"));
        // An empty password makes the server answer 401, which Login reports as "Error".
        Assert.Equal("Error", await RenvatoApi.Login("user@example.com", ""));
    }

    [Fact]
    public async Task Licence_activation_is_refused_and_deactivation_does_not_throw()
    {
        Assert.Equal("Error", await RenvatoApi.ActivateLicense(await RenvatoApi.Login("user@example.com", "secret"), "Pro"));
        // The call is not awaited; the test only shows that it returns without throwing.
        RenvatoApi.DeactivateLicense("Pro");
    }

    [Fact]
    public async Task Submitted_results_get_an_id_unless_they_fail_validation()
    {
        var id = await RenvatoApi.SubmitResult(new Result(new LocalTestResults { TestGuid = "guid-1", IntResult = 5 }));

        Assert.Matches("^[0-9]+$", id);
        // This result is rejected with the text FailedValidation, which the client reports as
        // "Failed".
        Assert.Equal("Failed", await RenvatoApi.SubmitResult(new Result { TestGuid = "guid-2" }));
        await Assert.ThrowsAsync<NullReferenceException>(() => RenvatoApi.SubmitResult(null!));
    }
}
