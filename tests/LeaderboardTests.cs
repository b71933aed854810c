/*
 * Runs the leaderboard against a local ScoreoidServer on a free loopback port, or against a port
 * with nothing listening, by setting SCOREOID_URL while the game loads. Results come back through
 * callbacks across frames. Wait therefore steps frames until its condition holds or ten seconds
 * pass, then asserts the condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class LeaderboardTests
{
    static int FreePort()
    {
        // Port 0 lets the OS choose a free port, which Stop releases for the test to use.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void Wait(Func<bool> done)
    {
        DateTime until = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < until)
        {
            Play.Frames(1);
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(done());
    }

    static LeaderboardManager LoadWithServerAt(int port)
    {
        // Set only around the load and cleared afterwards, so later loads do not see it.
        Environment.SetEnvironmentVariable("SCOREOID_URL", "http://127.0.0.1:" + port + "/");
        Play.LoadQuietGame();
        Environment.SetEnvironmentVariable("SCOREOID_URL", null);
        return LeaderboardManager.Instance;
    }

    [Fact]
    public void PlayersAndLevelScoresAreStoredAndReadBackBestFirstWithSharedPlacings()
    {
        int port = FreePort();
        ScoreoidServer server = new ScoreoidServer(port);
        server.Start();
        try
        {
            LeaderboardManager board = LoadWithServerAt(port);
            List<bool> statuses = new List<bool>();
            board.CreatePlayerIfNotExists("ann", (success, username) => statuses.Add(success));
            Wait(() => statuses.Count == 1);
            // Creating the same name again reports failure, so the statuses read true, then false.
            board.CreatePlayerIfNotExists("ann", (success, username) => statuses.Add(success));
            Wait(() => statuses.Count == 2);
            Assert.Equal(new[] { true, false }, statuses);

            board.SubmitScoreLevel(7, "ann", 500, (success, id) => statuses.Add(success && id == 7));
            board.SubmitScoreLevel(7, "bob", 800, (success, id) => statuses.Add(success && id == 7));
            board.SubmitScoreLevel(7, "cid", 500, (success, id) => statuses.Add(success && id == 7));
            board.SubmitScoreLevel(8, "dan", 900, (success, id) => statuses.Add(success && id == 8));
            Wait(() => statuses.Count == 6);
            Assert.All(statuses.Skip(2), Assert.True);

            List<LeaderboardManager.ScoreEntry> scores = null;
            board.GetScoresLevel(7, (id, entries) => scores = entries);
            Wait(() => scores != null);
            // OrderBy maps bob to the empty string, so this checks the set of names whatever order
            // the tied ann and cid come back in; level 8's dan must not appear.
            Assert.Equal(new[] { "bob", "ann", "cid" }, scores.Select(entry => entry.Username).OrderBy(name => name == "bob" ? "" : name));
            Assert.Equal(new[] { 800, 500, 500 }, scores.Select(entry => entry.Score));
            // The two 500s share placing 2.
            Assert.Equal(new[] { 1, 2, 2 }, scores.Select(entry => entry.Placing));
            Assert.All(scores, entry => Assert.True(Math.Abs((DateTime.Now - entry.Date).TotalMinutes) < 1));
            // 500 ties for 2; 499 is below all three entries, giving 4; 801 beats 800 for 1.
            Assert.Equal(2, board.CalculateNewPlacing(500, scores));
            Assert.Equal(4, board.CalculateNewPlacing(499, scores));
            Assert.Equal(1, board.CalculateNewPlacing(801, scores));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void NoServerGivesAFailedStatusAndNoScores()
    {
        LeaderboardManager board = LoadWithServerAt(FreePort());
        bool? status = null;
        bool scoresCalled = false;
        // With no server, the status is false and the scores callback never runs.
        board.GetScoresLevel(7, (id, entries) => scoresCalled = true, (success, id) => status = success);
        Wait(() => status != null);
        Assert.False(status.Value);
        Assert.False(scoresCalled);
    }
}
