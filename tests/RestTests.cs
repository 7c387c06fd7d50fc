/*
 * Runs RESTWrapper against a local ParseServer on a free loopback port. pushData posts records of
 * a class, getGameData fetches them into results, and each outcome is logged. The second test
 * points at a port with no listener and expects both calls to end in the failure log, with results
 * left untouched.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Lormerex.IO;
using UnityEngine;
using Xunit;

public class RestTests : World
{
    static string FreeAddress()
    {
        // Port 0 lets the OS pick a free port; the listener stops at once so the server can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    static RESTWrapper Wrapper(string url)
    {
        var rest = Add<RESTWrapper>();
        rest.config.url = url;
        // One frame lets the wrapper start and register itself as Instance.
        Frames(1);
        return rest;
    }

    [Fact]
    public void PushData_PostsTheRecordAndGetGameDataReadsThemBack()
    {
        string url = FreeAddress();
        using var server = new ParseServer(url + "/");
        var rest = Wrapper(url);
        Assert.Same(rest, RESTWrapper.Instance);

        rest.pushData("Game", new RESTWrapper.GameData { gameid = "first" });
        rest.pushData(new RESTWrapper.Request { id = "Game", content = new RESTWrapper.GameData { gameid = "second" } });
        var stored = server.Records("Game");
        Assert.Equal(new[] { "first", "second" }, stored.Select(r => (string)r["gameid"]));
        string id = (string)stored[0]["objectId"], createdAt = (string)stored[0]["createdAt"];
        // The success log carries the server's createdAt and objectId for the first record.
        Assert.Contains("Log: rest post succeed " + createdAt + " " + id + " ", logs);

        rest.getGameData("Game");
        Assert.Equal(new[] { "first", "second" }, rest.results.results.Select(r => r.gameid));
        Assert.Equal(id, rest.results.results[0].objectId);
        Assert.Equal(createdAt, rest.results.results[0].createdAt);
    }

    [Fact]
    public void WithNoServer_BothEndInTheFailureLog()
    {
        var rest = Wrapper(FreeAddress());
        var before = rest.results;
        rest.pushData("Game", new RESTWrapper.GameData { gameid = "lost" });
        rest.getGameData("Game");
        Assert.Equal(2, logs.Count(l => l.StartsWith("Error: rest post failed")));
        Assert.Same(before, rest.results);
    }
}
