using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Camelot.Actions;
using Xunit;

/// <summary>
/// The command protocol (job 1) in this process, and the experience-manager modes (jobs 2 to 6)
/// and Quit (job 22) through the built program started as the README says.
/// </summary>
public class ModeTests
{
    /// <summary>Waits until the condition over the program's output holds.</summary>
    static bool Until(ProgramRun run, Func<bool> condition, int seconds = 20) => run.WaitFor(_ => condition(), seconds);

    static int At(ProgramRun run, string line) => run.Output.IndexOf(line);

    [Fact]
    public void Protocol()
    {
        var game = new Game();
        // A good command: started, then succeeded, the replies also in the gameplay log.
        string place = "P" + Guid.NewGuid().ToString("N");
        Assert.Equal("succeeded", game.Run($"CreatePlace({place}, Tavern)"));
        Assert.Equal(game.Replies.IndexOf($"started CreatePlace({place}, Tavern)") + 1, game.Replies.IndexOf($"succeeded CreatePlace({place}, Tavern)"));
        string[] log = File.ReadAllLines(Log.path);
        Assert.Contains(log, z => z.EndsWith($"\tstarted CreatePlace({place}, Tavern)"));
        Assert.Contains(log, z => z.EndsWith($"\tsucceeded CreatePlace({place}, Tavern)"));

        // The line is cut at the first ';' and the arguments lose their quotes.
        game.Send("start CreatePlace('Hall', Tavern); wait succeeded");
        Assert.True(game.Until(z => z == "succeeded CreatePlace(Hall, Tavern)", 10));
        Assert.Contains("started CreatePlace(Hall, Tavern)", game.Replies);

        // stop fails a running action (a fade runs for a second).
        game.Send("start FadeIn()");
        Assert.True(game.Until(z => z == "started FadeIn()", 10));
        game.Frames(2);
        game.Send("stop FadeIn()");
        Assert.True(game.Until(z => z == "failed FadeIn()", 10));
        game.Frames(120);
        Assert.DoesNotContain("succeeded FadeIn()", game.Replies);

        // An unknown name, too few arguments and a "//" line fail without starting.
        foreach (string line in new[] { "Fly(Tom)", "CreatePlace(Hall)", "//CreatePlace(Den, Tavern);" })
        {
            game.Send("start " + line);
            Assert.True(game.Until(z => z == "failed " + line, 10), line);
        }
        Assert.DoesNotContain(game.Replies, z => z == "started Fly(Tom)" || z == "started CreatePlace(Hall)" || z == "started CreatePlace(Den, Tavern)");

        // "start Game" starts the game instead of being parsed as an action.
        game.Send("start Game");
        game.Frames(2);
        Assert.True(ActionManager.Started);
        Assert.DoesNotContain(game.Replies, z => z.Contains("Game"));
    }

    [Fact]
    public void ScriptedStory()
    {
        using var run = new ProgramRun(null, "builtin", "ConsoleExperienceManager.BuiltInCommunication");
        // The setup is answered, and the intro's fade runs to its end.
        Assert.True(run.WaitFor("succeeded CreatePlace(Dungeon, Dungeon)", 20));
        Assert.True(run.WaitFor("succeeded CreateCharacter(Player, M, 70)", 20));
        Assert.True(run.WaitFor("succeeded FadeIn()", 20));
    }

    [Fact]
    public void RandomDriver()
    {
        using var run = new ProgramRun(null, "testxp");
        // Characters of both sexes, the place and the items are created.
        foreach (string line in new[] { "succeeded CreateCharacter(Tom, m)", "succeeded CreateCharacter(Jane, f)",
            "succeeded CreatePlace(CastleFront, CastleFront)", "succeeded CreateItem(Hammer, Hammer)", "succeeded CreateCharacter(Player, f)" })
            Assert.True(run.WaitFor(line, 20), line);

        // Two seconds later the positions, then the first batch of basic actions, each answered.
        Assert.True(run.WaitFor("succeeded SetPosition(Tom, CastleFront.WestEnd)", 20));
        Assert.True(run.WaitFor("start EnableInput()", 20));
        int setup = At(run, "start EnableInput()");
        // The batch: the commands sent after the setup, before the first of them is answered.
        var batch = new List<string>();
        Assert.True(Until(run, () =>
        {
            batch.Clear();
            foreach (string line in run.Output.Skip(setup + 1))
                if (line.StartsWith("start ")) batch.Add(line.Substring(6));
                else if (batch.Any(z => line == "succeeded " + z || line == "failed " + z)) return true;
            return false;
        }));
        int Reply(string action) => run.Output.FindIndex(setup, z => z == "succeeded " + action || z == "failed " + action);
        Assert.True(Until(run, () => batch.All(z => Reply(z) > 0)), string.Join("; ", batch));

        // The next batch comes after the last reply.
        int last = batch.Max(Reply);
        Assert.True(Until(run, () => run.Output.Skip(last + 1).Any(z => z.StartsWith("start "))));
    }

    [Fact]
    public void External()
    {
        string folder = Directory.CreateTempSubdirectory("camelot").FullName;
        string script = Path.Combine(folder, "xp.sh");
        // The script first fills its error stream beyond a pipe's buffer.
        File.WriteAllText(script, "yes err | head -c 200000 >&2\necho 'start CreatePlace(Tavern, Tavern)'\nwhile read line; do echo \"$line\" >> replies.txt; done\n");
        using var run = new ProgramRun(folder, new Dictionary<string, string> { ["UNITYENGINE_PLATFORM"] = "OSXPlayer" }, "external", script);
        // The script's line runs as a command, and its replies reach the script's input.
        Assert.True(run.WaitFor("succeeded CreatePlace(Tavern, Tavern)", 20));
        string replies = Path.Combine(folder, "replies.txt");
        var watch = Stopwatch.StartNew();
        while (!(File.Exists(replies) && File.ReadAllText(replies).Contains("succeeded CreatePlace(Tavern, Tavern)")) && watch.Elapsed.TotalSeconds < 10)
            Thread.Sleep(50);
        Assert.Equal(new[] { "started CreatePlace(Tavern, Tavern)", "succeeded CreatePlace(Tavern, Tavern)" }, File.ReadAllLines(replies));
    }

    [Fact]
    public void Replay()
    {
        // A first run, with execution id "one", logs the typed commands that start.
        string log;
        using (var first = new ProgramRun(null, "test", "", "one"))
        {
            first.Type("start CreatePlace(Tavern, Tavern)");
            first.Type("start Fly(Tom)");
            Assert.True(first.WaitFor("succeeded CreatePlace(Tavern, Tavern)", 20));
            first.Type("start CreateCharacter(Tom, f)");
            Assert.True(first.WaitFor("succeeded CreateCharacter(Tom, f)", 20));
            log = Directory.GetFiles(Path.Combine(first.Folder, "GameplayLogs"), "*(one).log").Single();
        }

        // A second run replays the started ones, in order; the failed line is not replayed.
        using var second = new ProgramRun(null, "replay", log);
        Assert.True(second.WaitFor("succeeded CreateCharacter(Tom, f)", 20));
        Assert.InRange(At(second, "started CreatePlace(Tavern, Tavern)"), 0, At(second, "started CreateCharacter(Tom, f)") - 1);
        Assert.Contains("succeeded CreatePlace(Tavern, Tavern)", second.Output);
        Assert.DoesNotContain(second.Output, z => z.Contains("Fly"));
    }

    [Fact]
    public void TypedCommands()
    {
        using var run = new ProgramRun(null, "test");
        // A typed command is shown, run, and its replies shown.
        run.Type("start CreatePlace(Tavern, Tavern)");
        Assert.True(run.WaitFor("succeeded CreatePlace(Tavern, Tavern)", 20));
        Assert.InRange(At(run, "start CreatePlace(Tavern, Tavern)"), 0, At(run, "started CreatePlace(Tavern, Tavern)") - 1);
        Assert.InRange(At(run, "started CreatePlace(Tavern, Tavern)"), 0, At(run, "succeeded CreatePlace(Tavern, Tavern)") - 1);
    }

    [Fact]
    public void Quit()
    {
        using var run = new ProgramRun(null, "test");
        // A running fade is stopped by Quit, which is answered; then the program ends by itself.
        run.Type("start FadeIn()");
        Assert.True(run.WaitFor("started FadeIn()", 20));
        run.Type("start Quit()");
        Assert.True(run.WaitForExit(20));
        Assert.True(run.WaitFor("succeeded Quit()", 5));
        Assert.Contains("failed FadeIn()", run.Output);
        Assert.DoesNotContain("succeeded FadeIn()", run.Output);
    }
}
