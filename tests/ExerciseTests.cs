/*
 * Plays whole exercise sets as Ana by scripting taps, spoken answers and waits, then checks the
 * shown text, narration audio, timer and the rows left in Exercise_Sets, Achievement_Report,
 * Speech_Exercises and Award_Items. Rows gives Ana speech types 1 to 4 and five sets, which
 * Results reads as set_id 1 to 5 in insert order. Play taps from the speech menu down to a set,
 * Answer runs one Record, say, Next round per answer, and Results flattens the stored outcome into
 * one string. The last test walks every set scene's forward and back buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ExerciseTests
{
    /// <summary>
    /// The locked Item005 is the reward that three stars in set 1 unlock; set 5 is the Intermediate
    /// Conversations set.
    /// </summary>
    const string Rows =
        "INSERT INTO Players VALUES (1, 'Ana', 'girl', 1, 'DefaultOutfit_1', 'DefaultHair_1', 'None');" +
        "INSERT INTO Speech_Exercises(player_id, speech_name, total_stars) VALUES (1, 'Concepts and Vocabulary', 0), (1, 'Sequencing', 0), (1, 'Storytelling', 0), (1, 'Conversations', 0);" +
        "INSERT INTO Exercise_Sets(player_id, speech_ex_id, difficulty, set_no, topic_name, player_rating, set_status) VALUES" +
        " (1, 1, 'Easy', 1, 'Greetings', 0, 'Unlocked'), (1, 2, 'Easy', 1, 'Morning', 0, 'Unlocked'), (1, 3, 'Easy', 1, 'Rhyme', 0, 'Unlocked')," +
        " (1, 4, 'Easy', 1, 'Polite Greetings', 0, 'Unlocked'), (1, 4, 'Intermediate', 3, 'Playground', 0, 'Unlocked');" +
        "INSERT INTO Award_Items VALUES (1, 'Item005', 1);";

    /// <summary>
    /// Each narration line is completed with Touch and passed with Next Line; after the third the
    /// narration ends.
    /// </summary>
    static readonly string[] Narrate = { "tap Touch", "tap Next Line", "tap Touch", "tap Next Line", "tap Touch", "tap Next Line" };

    // From the speech menu, as Ana, to a set scene, started.
    static void Play(params string[] taps)
    {
        PlayerSelect.plName = "Ana";
        Game.Start("Game Menu - Speech Selection", Rows);
        Game.Run(taps.Select(t => "tap " + t).Append("wait 0.1").ToArray());
    }

    static void Answer(params string[] heard)
    {
        // An empty string gives a say with no words.
        foreach (string words in heard)
            Game.Run("tap Record", "say " + words, "tap Next");
    }

    static string Results(int setId)
    {
        // || joins columns in SQLite and Query keeps the first column, so each row is one string:
        // rating and status, then stars, score, remark and attempts, e.g. "1 Completed | 1 4 Nice
        // try! 1".
        return string.Join(" | ", Game.Query("SELECT player_rating || ' ' || set_status FROM Exercise_Sets WHERE set_id = " + setId)
            .Concat(Game.Query("SELECT star_rating || ' ' || score || ' ' || remark || ' ' || attempt_count FROM Achievement_Report WHERE set_id = " + setId)));
    }

    [Fact]
    public void Type1NarrationIsTypedWithItsClipAndCanBeSkippedPausedAndResumed()
    {
        Play("Concepts and Vocabulary", "Easy", "Set 1");
        var narration = Object.FindObjectOfType<ConversationManager>();
        // After 0.5 s only "Hello!" of the first line is typed while its clip plays; Touch
        // completes the line and stops the clip.
        Game.Run("wait 0.5");
        Assert.Equal("Hello!", narration.easy_intro.text);
        Assert.True(narration.audio.isPlaying && narration.audio.clip.name == "narration 1");
        Game.Run("tap Touch");
        Assert.Equal("Hello! Let's practise greetings.", narration.easy_intro.text);
        Assert.False(narration.audio.isPlaying);

        // Pausing 0.3 s into the second line freezes it at "Read " with the clip stopped for the
        // whole wait; right after Resume the full line is expected with its clip playing.
        Game.Run("tap Next Line", "wait 0.3", "tap Pause", "wait 1");
        Assert.Equal("Read ", narration.easy_intro.text);
        Assert.False(narration.audio.isPlaying);
        Game.Run("tap Resume");
        Assert.Equal("Read the word on the chalkboard.", narration.easy_intro.text);
        Assert.True(narration.audio.isPlaying && narration.audio.clip.name == "narration 2");

        Game.Run("tap Next Line", "tap Touch", "tap Next Line");
        string[] shown = Game.Shown();
        Assert.Contains("Canvas/Chalkboard: \"HELLO\"", shown);
        Assert.Contains("Canvas/Question: \"Say: HELLO\"", shown);
        Assert.Contains("Canvas/Record: button", shown);
        Assert.Contains("Canvas/Next: button", shown);

        // Pause and resume after the narration, and in a set without it, keep the text
        shown = Game.Run("tap Pause", "tap Resume", "show").Split('\n');
        Assert.Contains("Canvas/Intro: \"Say 'Hello' to others when you meet them.\"", shown);
        Assert.DoesNotContain("Canvas/Next Line: button", shown);
        Assert.DoesNotContain("Canvas/Intro", Game.Run("tap Back", "tap Set 2", "wait 0.1", "tap Pause", "tap Resume", "show"));
    }

    [Fact]
    public void Type1SetScoresStarsStoresResultsUnlocksTheRewardAndSavesTheComment()
    {
        Play("Concepts and Vocabulary", "Easy", "Set 1");
        Game.Run(Narrate);
        Answer("hello");
        Assert.Contains("Canvas/Chalkboard: \"GOOD MORNING\"", Game.Shown());
        // Five words at 2 points each: the second round's five right answers give 10, so this
        // round's 4 means two answers counted, worth 1 star.
        Answer("Good Morning", "", "thanks", "");
        string[] shown = Game.Run("wait 3", "show").Split('\n');
        Assert.Contains("Canvas/Results/Remark: \"Nice try!\"", shown);
        Assert.Single(shown, l => l.StartsWith("Canvas/Results/Stars/Star"));
        Assert.Equal("1 Completed | 1 4 Nice try! 1", Results(1));
        Assert.Equal(1L, Game.Query("SELECT is_locked FROM Award_Items").Single());

        // The second attempt updates the same report row, raising attempt_count to 2 rather than
        // adding a row.
        Game.Run("tap Back", "tap Set 1", "wait 0.1");
        Game.Run(Narrate);
        Answer("hello", "good morning", "please", "thank you", "goodbye");
        Assert.Contains("Canvas/Results/Reward/Message: \"You won a new avatar item!\"", Game.Run("wait 5", "show"));
        // Three stars set Unlocked Reward and unlock Item005; total_stars ends at 3, not 1 + 3.
        Assert.Equal("3 Unlocked Reward | 3 10 Awesome! 2", Results(1));
        Assert.Equal(0L, Game.Query("SELECT is_locked FROM Award_Items").Single());
        Assert.Equal(3L, Game.Query("SELECT total_stars FROM Speech_Exercises WHERE speech_ex_id = 1").Single());

        Assert.Contains("Canvas/Results/Comment Alert/Message: \"Your comment has been saved successfully!\"", Game.Run("type Comment Fun!", "tap Save Comment", "show"));
        Assert.Equal("Fun!", Game.Query("SELECT comment FROM Achievement_Report").Single());
    }

    [Fact]
    public void Type2SetGivesTheStarsOfItsScoreAndAnEmptyAnswerScoresNothing()
    {
        Play("Sequencing", "Easy", "Set 1");
        // Sequencing shows its question only after the first Next.
        Game.Run("tap Next");
        Assert.Contains("Canvas/Question: \"What do you do next?\"", Game.Shown());
        Game.Run("say Brush my teeth", "tap Next", "say eat breakfast", "tap Next", "wait 3");
        // Across these sets the remark follows the stars: 0 "Better luck next time!", 1 "Nice
        // try!", 2 "Good job!", 3 "Awesome!".
        Assert.Contains("Canvas/Results/Remark: \"Good job!\"", Game.Shown());
        Assert.Equal("2 Completed | 2 6 Good job! 1", Results(2));
        Assert.Equal(2L, Game.Query("SELECT total_stars FROM Speech_Exercises WHERE speech_ex_id = 2").Single());
    }

    [Fact]
    public void Type3SetGivesTheStarsOfItsScore()
    {
        // A story button leads straight to its set, with no level step.
        Play("Storytelling", "Hey diddle diddle");
        Game.Run("say the cat", "tap Next", "say the dog", "tap Next", "say the spoon", "tap Next", "wait 3");
        Assert.Contains("Canvas/Results/Remark: \"Nice try!\"", Game.Shown());
        Assert.Equal("1 Completed | 1 3 Nice try! 1", Results(3));
    }

    [Fact]
    public void Type4PoliteGreetingsShowsTheNamedLinesAndTheGreenTurns()
    {
        // Easy in Conversations opens Polite Greetings, set 4.
        Play("Conversations", "Easy");
        var dialogue = Object.FindObjectOfType<Conversation2Manager>().instructDisplay;
        Game.Run("wait 0.5");
        Assert.Equal("Listen", dialogue.text);
        Game.Run("tap Touch", "tap Next Instruction", "tap Touch", "tap Next Instruction");
        Assert.Equal("MOTHER: Time to wake up!", dialogue.text);

        // Each of 17 Next taps records the turn number, whether the line is green and whether
        // Record is shown; player turns are the green ones with Record.
        var turns = Enumerable.Range(1, 17).Select(i =>
        {
            Game.Run("tap Next");
            return i + (dialogue.color.Equals(Color.green) ? " green" : "") + (Game.Shown().Contains("Canvas/Record: button") ? " record " : " ") + dialogue.text;
        }).ToArray();
        Assert.Equal("1 MOTHER: Good morning, Ana! Did you sleep well?", turns[0]);
        Assert.Equal(new[] { 2, 9, 11, 14, 17 }, turns.Where(t => t.Contains(" green record ")).Select(t => int.Parse(t.Split(' ')[0])));
        Assert.Equal("15 MOTHER: You're welcome, Ana", turns[14]);

        // A further Next and wait after the end must leave the row unchanged, still one attempt.
        Game.Run("say goodbye see you later", "tap Next", "wait 5");
        Assert.Equal("3 Unlocked Reward | 3 9 Awesome! 1", Results(4));
        Game.Run("tap Next", "wait 1");
        Assert.Equal("3 Unlocked Reward | 3 9 Awesome! 1", Results(4));
    }

    [Fact]
    public void Type4PlaygroundRepliesToRightAndWrongAnswersWithItsChoices()
    {
        Play("Conversations", "Intermediate");
        var dialogue = Object.FindObjectOfType<Conversation2Manager>();
        // After the instructions two choices appear; saying the first brings the right reply,
        // while an answer matching neither later brings a wrong reply.
        Game.Run("tap Touch", "tap Next Instruction", "tap Touch", "tap Next Instruction", "tap Next", "tap Next");
        string[] shown = Game.Shown();
        Assert.Contains("Canvas/Choices/Choice 1: \"Hello!\"", shown);
        Assert.Contains("Canvas/Choices/Choice 2: \"What are you doing?\"", shown);
        Game.Run("say Hello", "tap Next");
        Assert.StartsWith("GIRL: It's so nice to see someone here", dialogue.instructDisplay.text);
        Assert.Equal("right reply 1", dialogue.audio.clip.name);
        Assert.Contains("Canvas/Record: button", Game.Run("tap Next", "tap Next", "tap Pause", "tap Resume", "show"));
        Game.Run("say give it to me", "tap Next");
        Assert.StartsWith("GIRL: Wow. You seem to really like swings huh?", dialogue.instructDisplay.text);
        Assert.Equal("wrong reply 2", dialogue.audio.clip.name);
        Game.Run(Enumerable.Repeat("tap Next", 10).Append("wait 1").ToArray());
        Assert.Equal("KIM: Goodbye! See you tomorrow!", dialogue.instructDisplay.text);
        Assert.Equal("0 Completed | 0 0 Better luck next time! 1", Results(5));
    }

    [Fact]
    public void TimerRunsWhileASetIsPlayedAndStopsDuringTheNarrationAndAtTheEnd()
    {
        Play("Concepts and Vocabulary", "Easy", "Set 1");
        // The clock is the Text beside the timer component, in hours, minutes and seconds; it
        // stays at zero during the narration.
        var clock = Object.FindObjectOfType<timer>().GetComponent<UnityEngine.UI.Text>();
        Game.Run("wait 2");
        Assert.Equal("00:00:00", clock.text);
        Game.Run(Narrate);
        Game.Run("wait 59.5");
        Assert.Equal("00:00:59", clock.text);
        Answer("hello", "good morning", "please", "thank you", "goodbye");
        string end = clock.text;
        Assert.Equal("00:01:00", end);
        Game.Run("wait 3");
        Assert.Equal(end, clock.text);
        Assert.Equal(end, Game.Query("SELECT total_duration FROM Achievement_Report").Single());
    }

    /// <summary>
    /// setNo -1 skips the RecordingCanvas.SetNo check; 0 expects the value a level selection
    /// leaves.
    /// </summary>
    static void Go(string button, string scene, int setNo = -1)
    {
        Game.Run("tap " + button);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        if (setNo >= 0)
            Assert.Equal(setNo, RecordingCanvas.SetNo);
    }

    [Fact]
    public void EveryProceedAndBackHandlerReachesItsScene()
    {
        string[] levels = { "Easy", "Medium", "Intermediate" };
        string[] selections = { "ET1 Easy Set Selection", "ET1 Medium Set Selection", "ET1 Intermediate Set Selection", "ET2 Easy Sets", "ET2 Medium Set Selection", "ET2 Intermediate Set Selection" };
        // Type 1 has 15 sets, five per level: n = 7 gives (7 - 1) / 5 = 1, Medium, scene "ET1
        // Medium - Set 7"; Back from any set is expected at ET1 Easy Set Selection.
        for (int n = 1; n <= 15; n++)
        {
            Game.Start("Game Menu - Speech Selection");
            Go("Concepts and Vocabulary", "Speech Exercise Type 1");
            Go(levels[(n - 1) / 5], selections[(n - 1) / 5], 0);
            Go("Set " + n, "ET1 " + levels[(n - 1) / 5] + " - Set " + n, n);
            Go("Back", "ET1 Easy Set Selection");
            Go("Back", "Speech Exercise Type 1");
            Go("Back", "Game Menu - Speech Selection");
        }
        // Type 2 has 9 sets, three per level, selections from index 3: n = 5 gives 3 + 1 = 4, ET2
        // Medium Set Selection.
        for (int n = 1; n <= 9; n++)
        {
            Game.Start("Game Menu - Speech Selection");
            Go("Sequencing", "Sequencing Exercise");
            Go(levels[(n - 1) / 3], selections[3 + (n - 1) / 3]);
            Go("Back", "Sequencing Exercise");
            Go(levels[(n - 1) / 3], selections[3 + (n - 1) / 3]);
            Go("Set " + n, "ET2 Set " + n + " - " + levels[(n - 1) / 3], n);
            Go("Back", "Sequencing Exercise");
            Go("Back", "Game Menu - Speech Selection");
        }
        foreach (var (n, story) in new[] { (1, "Hey diddle diddle"), (2, "Candyland") })
        {
            Game.Start("Game Menu - Speech Selection");
            Go("Storytelling", "Story Exercise");
            Go(story, "ET3 " + story, n);
            Go("Back", "Story Exercise");
            Go("Back", "Game Menu - Speech Selection");
        }
        // Each Conversations level button is itself a set, numbered 1 to 3.
        foreach (var (n, set) in new[] { (1, "Polite Greetings"), (2, "Medium Exercise Set"), (3, "Intermediate Exercise Set") })
        {
            Game.Start("Game Menu - Speech Selection");
            Go("Conversations", "Conversation Exercise");
            Go(levels[n - 1], set, n);
            Go("Back", "Conversation Exercise");
            Go("Back", "Game Menu - Speech Selection");
        }
    }
}
