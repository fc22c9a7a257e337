using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;
using UnityEngine;
using TMPro;
using Xunit;

/// <summary>
/// One test a job of ../shared/jobs.md, each on a scene built by example/'s own code and run by the
/// stand-in's player loop, logged in to the stand-in chat server where the job's controls need it.
/// </summary>
public class JobTests : IClassFixture<ChatServer>, IDisposable
{
    readonly ChatServer server;
    Scene scene;

    /// <summary>
    /// File.Delete does nothing when the file is missing. The single frame runs the new scripts'
    /// Awake and Start before the test acts.
    /// </summary>
    public JobTests(ChatServer server)
    {
        this.server = server;
        File.Delete("DBDbase.db");
        scene = new Scene("localhost");
        PlayerLoop.RunFrame(0.02f);
    }

    /// <summary>
    /// GameObject.Find searches one static scene list, so without this the next test's Label could
    /// find this scene's objects.
    /// </summary>
    public void Dispose()
    {
        scene.Dispose();
    }

    /// <summary>
    /// The condition is checked before each frame, so no frame runs if it already holds. The 10 ms
    /// sleeps let network replies arrive between frames. A large deltaTime, such as 61, pushes any
    /// per-frame timer past a minute in one frame.
    /// </summary>
    void RunUntil(Func<bool> done, float deltaTime = 0.02f)
    {
        for (var clock = System.Diagnostics.Stopwatch.StartNew(); !done(); Thread.Sleep(10))
        {
            Assert.True(clock.ElapsedMilliseconds < 20000, "timed out");
            PlayerLoop.RunFrame(deltaTime);
        }
    }

    /// <summary>
    /// The panel hides only once the connection succeeds, so waiting on it also waits for the
    /// server. Seeding then writes the 31 options that the votes count against.
    /// </summary>
    void LogIn()
    {
        scene.Run("login Bot Chan oauth:token");
        RunUntil(() => !scene.Control("loginPanel").activeSelf);
        scene.Run("seed");
    }

    /// <summary>
    /// The listener runs inside this call, so a test can assert right after it.
    /// </summary>
    void Chat(string chatter, string text)
    {
        scene.twitchConnect.OnChatMessage.Invoke(chatter, text);
    }

    /// <summary>
    /// Without pooling, no handle stays open on the file, so the next test's constructor can delete
    /// it. ExecuteScalar gives null when no row matches, and Convert turns null into 0.
    /// </summary>
    static long Query(string sql, long id = 0)
    {
        using var connection = new SqliteConnection("Data Source=DBDbase.db;Pooling=False");
        connection.Open();
        using var command = new SqliteCommand(sql, connection);
        command.Parameters.AddWithValue("$id", id);
        return Convert.ToInt64(command.ExecuteScalar());
    }

    static long Votes(long id)
    {
        return Query("SELECT votes FROM killers_votes WHERE id = $id", id);
    }

    string Label(int n)
    {
        return GameObject.Find("Value (" + n + ")").GetComponent<TMP_Text>().text;
    }

    [Fact]
    public void LoginNeedsEveryFieldThenShowsTheControls()
    {
        // The missing third word becomes "" through Run's padding, so with no OAuth token the
        // login stops before reaching the server.
        scene.Run("login Lonely Chan");
        PlayerLoop.RunFrame(0.02f);
        Assert.True(scene.Control("loginPanel").activeSelf);
        Assert.False(server.Printed(": NICK lonely"));

        LogIn();
        Assert.True(server.Printed("bot: JOIN #chan"));
        foreach (var control in new[] { "startKillerVote", "resetVoteData", "multipleVoteTog", "twitchIcon", "discordIcon", "githubIcon", "cafeIcon" })
        {
            Assert.True(scene.Control(control).activeSelf, control);
        }
        Assert.Equal("Connected!", scene.twitchConnect.connectionInfo.text);
        // Color32.ToString here prints only r, g and b, without the alpha.
        Assert.Equal("93,154,56", scene.twitchConnect.connectionInfo.color.ToString());
    }

    [Fact]
    public void TheNextLaunchRefillsTheLogin()
    {
        // The PlayerPrefs stub keeps values in a file in the working directory, so what this login
        // saved must refill the fields in the new scene's first frame.
        LogIn();
        scene.Dispose();
        scene = new Scene("localhost");
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal("Bot", scene.twitchConnect.botLoginField.text);
        Assert.Equal("Chan", scene.twitchConnect.channelField.text);
        Assert.Equal("oauth:token", scene.twitchConnect.oAuthField.text);
    }

    [Fact]
    public void PingsEveryMinuteAndReconnectsWhenDropped()
    {
        LogIn();
        // The fixture pings every 3 seconds, so this PONG comes soon. A 61-second frame then makes
        // the client send its own PING.
        RunUntil(() => server.Printed("bot: PONG :tmi.twitch.tv"));
        PlayerLoop.RunFrame(61);
        RunUntil(() => server.Printed("bot: PING irc.chat.twitch.tv"));

        // Stop clears the printed lines, so the earlier JOIN can't satisfy the wait below.
        server.Stop();
        server.Start();
        // The restarted server has a new certificate, and .NET reads the trusted file again only
        // after a few seconds.
        Thread.Sleep(6000);
        // Each 61-second frame gives the client's reconnect another chance to fire.
        RunUntil(() => server.Printed("bot: JOIN #chan"), 61);
    }

    [Fact]
    public void AChattersVoteThroughTheServerIsCounted()
    {
        LogIn();
        // Multiple vote is on so that this one chatter's second vote, for 7, also counts.
        scene.Run("multi on");
        scene.Run("vote");
        using var tcp = new TcpClient("localhost", 6697);
        using var chatter = new SslStream(tcp.GetStream());
        chatter.AuthenticateAsClient("localhost");
        chatter.Write(System.Text.Encoding.UTF8.GetBytes("NICK viewer\r\nJOIN #chan\r\nPRIVMSG #chan :5\r\nPRIVMSG #chan :7\r\n"));
        RunUntil(() => Votes(5) == 1);
        // The second vote came in the same write, so it waits in the reader and not on the socket.
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal(1, Votes(7));
    }

    [Fact]
    public void SeedingMakesTheOptionsOnce()
    {
        LogIn();
        // The ids follow Scene.options, so id 5 is options[4], "Shape".
        Assert.Equal(31, Query("SELECT COUNT(*) FROM killers_votes WHERE votes = 0 AND id BETWEEN 1 AND 31"));
        Assert.Equal(5, Query("SELECT id FROM killers_votes WHERE killer = 'Shape'"));
        Assert.Equal(31, Query("SELECT id FROM killers_votes WHERE killer = 'Skull Merchant'"));
        scene.Run("vote");
        Chat("viewer", "5");
        // A second seed must neither add rows nor reset the vote already cast.
        scene.Run("seed");
        Assert.Equal(31, Query("SELECT COUNT(*) FROM killers_votes"));
        Assert.Equal(1, Votes(5));
    }

    [Fact]
    public void StartingAndStoppingARoundSwitchesTheButtons()
    {
        LogIn();
        scene.Run("vote");
        Assert.Equal("STOP VOTING", scene.Control("startKillerVote").GetComponentInChildren<TMP_Text>().text);
        Assert.False(scene.Control("multipleVoteTog").activeSelf);
        Assert.False(scene.Control("resetVoteData").activeSelf);
        scene.Run("vote");
        Assert.Equal("START VOTING", scene.Control("startKillerVote").GetComponentInChildren<TMP_Text>().text);
        Assert.True(scene.Control("resetVoteData").activeSelf);
    }

    [Fact]
    public void ARoundCountsEachChattersVoteOnce()
    {
        LogIn();
        // This vote comes before the round starts and is dropped.
        Chat("early", "3");
        scene.Run("vote");
        Chat("ana", "5");
        Chat("bia", "5");
        Chat("caio", "7");
        // Ana's second vote is refused, and "hello" is no option. That leaves 5 with 2 votes and 7
        // with 1, total 3. 2/3 shows as "66 %" and 1/3 as "33 %", rounded down.
        Chat("ana", "7");
        Chat("davi", "hello");
        Assert.Equal(0, Votes(3));
        Assert.Equal(2, Votes(5));
        Assert.Equal(1, Votes(7));
        var vote = scene.chatKillerVote;
        Assert.Equal("Shape", vote.imageToChangeTop1.texture.name);
        Assert.Equal("2", vote.votesKiller1.text);
        Assert.Equal("Doctor", vote.imageToChangeTop2.texture.name);
        // Only two options have votes, so the third place stays hidden.
        Assert.False(vote.imageToChangeTop3.enabled);
        Assert.Equal("Total: 3", vote.totalDeVotos.text);
        Assert.Equal("66 %", Label(5));
        Assert.Equal(2f / 3, vote.percentBar5.rectTransform.localScale.x, 4);
        Assert.Equal("33 %", Label(7));
        // 40 lies outside ids 1 to 31. It isn't counted and doesn't use up Eva's vote, so her 7
        // still counts.
        Chat("eva", "40");
        Chat("eva", "7");
        Assert.Equal(2, Votes(7));
    }

    [Fact]
    public void MultipleVoteCountsEveryVoteAndRecordsNoVoter()
    {
        LogIn();
        scene.Run("multi on");
        scene.Run("vote");
        Chat("ana", "9");
        Chat("ana", "9");
        Assert.Equal(2, Votes(9));
        // In multiple-vote mode no voter is recorded, which is why Ana's repeat vote counts.
        Assert.Equal(0, Query("SELECT COUNT(*) FROM user_voted"));
        scene.Run("vote");
        scene.Run("reset");
        scene.Run("multi off");
        scene.Run("vote");
        Chat("ana", "9");
        Chat("ana", "9");
        Assert.Equal(1, Votes(9));
    }

    [Fact]
    public void ResetClearsTheRoundOnlyBetweenRounds()
    {
        LogIn();
        scene.Run("vote");
        Chat("ana", "5");
        // Called directly because Run would refuse the hidden reset button. Mid-round, ResetData
        // must leave the votes and labels as they are.
        scene.myDBConnection.ResetData();
        Assert.Equal(1, Votes(5));
        Assert.Equal("100 %", Label(5));

        scene.Run("vote");
        scene.Run("reset");
        Assert.Equal(0, Votes(5));
        Assert.Equal(0, Query("SELECT COUNT(*) FROM user_voted"));
        Assert.False(scene.chatKillerVote.imageToChangeTop1.enabled);
        Assert.Equal("Total: 0", scene.chatKillerVote.totalDeVotos.text);
        Assert.Equal("0 %", Label(5));
        Assert.Equal(0, scene.chatKillerVote.percentBar5.rectTransform.localScale.x);
        Assert.Equal(0, scene.chatKillerVote.shape);
        Assert.True(scene.Control("multipleVoteTog").activeSelf);
    }

    [Fact]
    public void TheLinksAskTheEngineToOpenTheirAddresses()
    {
        LogIn();
        var console = Console.Out;
        var output = new StringWriter();
        // The Application stub prints each address to the console, so the output is captured and
        // then restored.
        Console.SetOut(output);
        foreach (var link in new[] { "twitch", "discord", "github", "cafe" })
        {
            scene.Run(link);
        }
        Console.SetOut(console);
        Assert.Contains("OpenURL: https://www.twitch.tv/", output.ToString());
        Assert.Contains("OpenURL: https://discord.gg/", output.ToString());
        Assert.Contains("OpenURL: https://github.com/", output.ToString());
        Assert.Contains("OpenURL: https://www.paypal.com/donate/", output.ToString());
    }

    [Fact]
    public void TheListPanelSwitchesColour()
    {
        // "green" and "grey" aren't tied to any control in Scene, so they work without logging in.
        scene.Run("green");
        Assert.Equal("93,154,56", scene.uiSettings.killerNameListBG.color.ToString());
        scene.Run("grey");
        Assert.Equal("36,36,36", scene.uiSettings.killerNameListBG.color.ToString());
    }

    [Fact]
    public void BarsCountOnlyAcceptedVotes()
    {
        LogIn();
        Chat("early", "5");
        Chat("early", "5");
        Chat("early", "5");
        scene.Run("vote");
        Chat("ana", "5");
        // The three pre-round votes are left out of the total, so one vote gives 100 %.
        Assert.Equal("100 %", Label(5));
        Chat("bia", "7");
        Chat("ana", "7");
        Assert.Equal("50 %", Label(7));
        // "07" is accepted as 7, giving 2 of 3 votes, which shows as "66 %".
        Chat("caio", "07");
        Assert.Equal("66 %", Label(7));
    }
}
