// The host's part: the four speech exercises, their menus, set selections and set scenes, with
// placeholder exercise sets, narration and dialogue.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The level names in order. Set numbers map to levels by index, Selection finds a level by its
    /// name inside the scene name, and Host.BuildList builds set scene names from them.
    /// </summary>
    public static readonly string[] Levels = { "Easy", "Medium", "Intermediate" };

    /// <summary>
    /// Builds the scene of the given name: each type's menu with its placeholder data, each level's
    /// set selection, and each set scene. A name that fits no case and starts with neither "ET1 "
    /// nor "ET2 " gets only the canvas.
    /// </summary>
    static void Exercises(string scene)
    {
        var canvas = Make("Canvas");
        switch (scene)
        {
            case "Speech Exercise Type 1":
                // Fifteen sets of five questions at 2 points each. (n - 1) / 5 gives Easy for sets
                // 1 to 5, Medium for 6 to 10 and Intermediate for 11 to 15.
                Make("Data").AddComponent<DataController>().allExerciseSetsData = Enumerable.Range(1, 15).Select(n => ExerciseSet(Levels[(n - 1) / 5], 2,
                    "Say: HELLO", "hello", "Say: GOOD MORNING", "good morning", "Say: PLEASE", "please", "Say: THANK YOU", "thank you", "Say: GOODBYE", "goodbye")).ToArray();
                // Button names and handler names alternate: Back calls BacktoGameMenu, Easy calls
                // ProceedLevelSet, and so on.
                Navigation<speechexercise_1>(canvas, "Back", "BacktoGameMenu", "Easy", "ProceedLevelSet", "Medium", "ProceedMediumLevelSet", "Intermediate", "ProceedIntermediateLevelSet");
                break;
            case "ET1 Easy Set Selection": case "ET1 Medium Set Selection": case "ET1 Intermediate Set Selection":
                // Five sets per level, so ET1 Medium Set Selection lists Set 6 to Set 10.
                Selection<speechexercise_1>(canvas, scene, 5, "ProceedSet", "BacktoDifficulty");
                break;
            case "Sequencing Exercise":
                // Nine sets of three questions at 3 points each. (n - 1) / 3 gives Easy for 1 to
                // 3, Medium for 4 to 6 and Intermediate for 7 to 9.
                Make("Data").AddComponent<DataController2>().allExerciseSetsData2 = Enumerable.Range(1, 9).Select(n => ExerciseSet(Levels[(n - 1) / 3], 3,
                    "What do you do first in the morning?", "wake up", "What do you do next?", "brush my teeth", "What do you do last?", "eat breakfast")).ToArray();
                Navigation<speechexercise_2>(canvas, "Back", "BacktoGameMenu", "Easy", "ProceedEasySets", "Medium", "ProceedMediumySets", "Intermediate", "ProceedIntermediateSets");
                break;
            case "ET2 Easy Sets": case "ET2 Medium Set Selection": case "ET2 Intermediate Set Selection":
                // "ET2 Easy Sets" still contains "Easy", so it finds level 0 and lists Set 1 to
                // Set 3.
                Selection<speechexercise_2>(canvas, scene, 3, "ProceedtoSet", "BacktoDiffSelection");
                break;
            case "Story Exercise":
                // Two story sets, both Easy, in the order of the menu's two story buttons.
                Make("Data").AddComponent<DataController3>().allExerciseSetsData3 = new[]
                {
                    ExerciseSet("Easy", 3, "Who played the fiddle?", "the cat", "What jumped over the moon?", "the cow", "Who ran away with the spoon?", "the dish"),
                    ExerciseSet("Easy", 3, "Where did the children go?", "candyland", "What was the river made of?", "chocolate", "What grew on the trees?", "lollipops")
                };
                Navigation<speechexercise_3>(canvas, "Back", "BacktoGameMenu", "Hey diddle diddle", "ProceedToRhymeStory_Ans", "Candyland", "ProceedToCandyland");
                break;
            case "ET3 Hey diddle diddle": case "ET3 Candyland":
                // Candyland is set 2, any other story set 1. With 24 rewards before, Hey diddle
                // diddle wins Reward(24), Item029, and Candyland wins Reward(25), Item030.
                QuestionSet<speechexercise_3>(canvas, scene.EndsWith("Candyland") ? 2 : 1, 24, "ProceedToStorySelection");
                break;
            case "Conversation Exercise":
                // One set per level, each a single line to say and worth 9 points.
                Make("Data").AddComponent<DataController4>().allExerciseSetsData4 = new[]
                {
                    ExerciseSet("Easy", 9, "Say goodbye to your family.", "goodbye see you later"),
                    ExerciseSet("Medium", 9, "Say goodbye to Kim.", "goodbye"),
                    ExerciseSet("Intermediate", 9, "Say goodbye to Kim.", "goodbye")
                };
                Navigation<speechexercise_4>(canvas, "Back", "BacktoGameMenu", "Easy", "ProceedToEasySet", "Medium", "ProceedToMediumSet", "Intermediate", "ProceedToIntermediateSet");
                break;
            case "Polite Greetings": case "Medium Exercise Set": case "Intermediate Exercise Set":
                // The scene name picks the set: Polite Greetings 1, Medium Exercise Set 2,
                // Intermediate Exercise Set 3.
                ConversationSet(canvas, scene == "Polite Greetings" ? 1 : scene.StartsWith("Medium") ? 2 : 3);
                break;
            default:
                // The set number follows the type's in the name: "ET1 Easy - Set 3", "ET2 Set 3 - Easy"
                int number = int.Parse("0" + string.Concat(scene.Where(char.IsDigit).Skip(1)));
                // "ET1 Intermediate - Set 13" has the digits 1, 1 and 3; skipping the type's digit
                // leaves "13", parsed from "013". With no digit after the first, the string is
                // just "0" and the number is 0.
                if (scene.StartsWith("ET1 "))
                    NarratedSet(canvas, number);
                else if (scene.StartsWith("ET2 "))
                    QuestionSet<speechexercise_2>(canvas, number, 15, "BacktoDiffSelection");
                break;
        }
    }

    // Questions and their correct answers, in pairs.
    static ExerciseSetsController ExerciseSet(string difficulty, int points, params string[] questionsAndAnswers)
    {
        // Pairs are read by index, so an odd last string is dropped. Each question gets exactly
        // one answer, marked correct, and the set keeps the given difficulty text and points.
        return new ExerciseSetsController
        {
            difficulty = difficulty,
            pointsAddedForCorrectAnswer = points,
            questions = Enumerable.Range(0, questionsAndAnswers.Length / 2).Select(i => new QuestionData
            {
                questionText = questionsAndAnswers[2 * i],
                answers = new[] { new AnswerData { answerText = questionsAndAnswers[2 * i + 1], isCorrect = true } }
            }).ToArray()
        };
    }

    // A menu of an exercise type: button names and the handlers they call, in pairs.
    static void Navigation<T>(GameObject canvas, params string[] buttonsAndHandlers) where T : MonoBehaviour, new()
    {
        // The type's script sits on an Exercise object, and its star container and remark label
        // are set by name before any button is made.
        var exercise = Make("Exercise", canvas).AddComponent<T>();
        Set(exercise, "starContainer", Make("Stars", canvas));
        Set(exercise, "displayRemark", Label(canvas, "Remark", ""));
        // The list must have an even length, because a trailing name with no handler would index
        // past the end.
        for (int i = 0; i < buttonsAndHandlers.Length; i += 2)
            Tap(canvas, buttonsAndHandlers[i], Handler(exercise, buttonsAndHandlers[i + 1]));
    }

    // A level's set selection: a button "Set N" per set of the level, calling its proceed handler.
    static void Selection<T>(GameObject canvas, string scene, int setsPerLevel, string proceed, string back) where T : MonoBehaviour, new()
    {
        // FindIndex takes the first level named in the scene, checking Easy, then Medium, then
        // Intermediate. "ET1 Medium Set Selection" with 5 per level gives index 1, so first is 6
        // and the buttons are Set 6 … Set 10 calling ProceedSet6 … ProceedSet10. A scene naming no
        // level gives -1, making first 1 - setsPerLevel.
        int first = 1 + setsPerLevel * System.Array.FindIndex(Levels, scene.Contains);
        // Back comes last, after all the set buttons.
        Navigation<T>(canvas, Enumerable.Range(first, setsPerLevel).SelectMany(n => new[] { "Set " + n, proceed + n }).Concat(new[] { "Back", back }).ToArray());
    }

    // What every set scene holds: the RecordingCanvas, the timer and the results of the type's
    // exercise script, with the reward that 3 stars unlock.
    static T ResultsOf<T>(GameObject canvas, string reward, string back, out RecordingCanvas recording, out Text clock) where T : MonoBehaviour, new()
    {
        // The recognition side: question and heard-text labels on the canvas, plus an AudioSource
        // of its own holding the question clip.
        recording = Make("Recording", canvas).AddComponent<RecordingCanvas>();
        recording.myaudio = recording.gameObject.AddComponent<AudioSource>();
        recording.myaudio.clip = Sound("question");
        recording.questionDisplay = Label(canvas, "Question", "");
        recording.VoiceRecordedResult = Label(canvas, "Heard", "");
        // The timer label starts at 00:00:00 and carries the timer component that QuestionSet
        // later calls.
        clock = Label(canvas, "Timer", "00:00:00");
        clock.gameObject.AddComponent<timer>();

        var results = Make("Results", canvas);
        results.AddComponent<AudioSource>();
        var exercise = results.AddComponent<T>();
        var stars = Make("Stars", results);
        Set(exercise, "starContainer", stars);
        // Three star pictures, Star 1 to Star 3, all with the star sprite, handed to the script as
        // its result stars.
        Set(exercise, "resultPanelStars", new[] { 1, 2, 3 }.Select(n => Picture(stars, "Star " + n, "star", false).gameObject).ToArray());
        Set(exercise, "displayRemark", Label(results, "Remark", ""));
        var rewardBox = Make("Reward", results, false);
        // The reward box carries the name of the item it unlocks, as worked out by Reward.
        rewardBox.AddComponent<GetItemName>().itemName_toUnlock = reward;
        Label(rewardBox, "Message", "You won a new avatar item!");
        Set(exercise, "rewardBox", rewardBox);
        Set(exercise, "getComment", Make("Comment", results).AddComponent<InputField>());
        Tap(results, "Save Comment", Handler(exercise, "saveComment"));
        var alert = Make("Comment Alert", results, false);
        Set(exercise, "commentAlertBox", alert);
        Set(exercise, "commentAlertText", Label(alert, "Message", ""));
        Tap(alert, "OK", () => alert.SetActive(false));
        for (int i = 0; i < 4; i++)
            Set(exercise, "StarResult" + i, Sound(i + " stars"));
        // GetField with no binding flags finds only a public field, so only a script declaring a
        // public canvas gets the recording object there.
        if (typeof(T).GetField("canvas") != null)
            Set(exercise, "canvas", recording.gameObject);
        // The back button is placed on the canvas, not on the results object.
        Tap(canvas, "Back", Handler(exercise, back));
        return exercise;
    }

    // The reward of the set: the items in turn, numbered across the four types.
    static string Reward(int number)
    {
        // Reward numbers start at Item005 and wrap after 26: Reward(0) is Item005, Reward(25) is
        // Item030 and Reward(26) is Item005 again.
        return "Item" + (5 + number % 26).ToString("000");
    }

    // Types 2 and 3: Next checks what was heard and has the timer check for the end of the set.
    static void QuestionSet<T>(GameObject canvas, int setNo, int rewardsBefore, string back) where T : MonoBehaviour, new()
    {
        ResultsOf<T>(canvas, Reward(rewardsBefore + setNo - 1), back, out var recording, out var clock);
        // Next gets two handlers, with the answer check listed before the timer's check for the
        // end of the set.
        Tap(canvas, "Next", recording.CheckPlayerAnswer, clock.GetComponent<timer>().CheckResultDialogAppears);
    }

    // Type 1: the narration of set 1, then a chalkboard word a question.
    static void NarratedSet(GameObject canvas, int setNo)
    {
        // ET1 set n wins Reward(n - 1), so set 1 gets Item005 and set 15 gets Item019.
        ResultsOf<speechexercise_1>(canvas, Reward(setNo - 1), "BacktoLevelSet", out var recording, out var clock);
        var narration = Make("Narration", canvas).AddComponent<ConversationManager>();
        narration.narration = new[] { "Hello! Let's practise greetings.", "Read the word on the chalkboard.", "Press the microphone and say it!" };
        // One clip per narration line, "narration 1" to "narration 3", in line order.
        narration.narraudio = narration.narration.Select((line, i) => Sound("narration " + (i + 1), 3)).ToArray();
        narration.typingSpeed = 0.05f;
        narration.audio = narration.gameObject.AddComponent<AudioSource>();
        narration.easy_intro = Label(canvas, "Intro", "");
        narration.ChalkDisplay = Label(canvas, "Chalkboard", "");
        narration.access_RecordingCanvas = recording.gameObject;
        narration.timer = clock;
        // The button that moves to the next narration line starts hidden.
        narration.NxtBtn = Tap(canvas, "Next Line", narration.NextNarration).gameObject;
        narration.NxtBtn.SetActive(false);
        narration.GetTouchBtn = Tap(canvas, "Touch", narration.FinishType).gameObject;
        Tap(canvas, "Pause", narration.FinishTextTypeForPause, narration.PauseAudio);
        Tap(canvas, "Resume", narration.FinishTextTypeForResume, narration.PlayAudio);
        // Next gets no handler here; the narration holds both the Button and its GameObject.
        narration.NextButton = Tap(canvas, "Next");
        narration.QNextBtn = narration.NextButton.gameObject;
        // Record's only handler given here is prepareNextBtn_Listeners_Easy.
        narration.RecordBtn = Tap(canvas, "Record", narration.prepareNextBtn_Listeners_Easy);
        // Only set 1 has the narration that shows them
        narration.QNextBtn.SetActive(setNo != 1);
        narration.RecordBtn.gameObject.SetActive(setNo != 1);
    }

    // Type 4: the instructions, then the dialogue: the polite greetings of set 1, or the
    // playground with its choices.
    static void ConversationSet(GameObject canvas, int setNo)
    {
        // Conversation set n wins Reward(25 + n), which wraps: set 1 gets Item005, set 2 Item006
        // and set 3 Item007.
        ResultsOf<speechexercise_4>(canvas, Reward(26 + setNo - 1), "ProceedToDiffSelection", out var recording, out var clock);
        var dialogue = Make("Conversation", canvas).AddComponent<Conversation2Manager>();
        dialogue.instructions = new[] { "Listen to the conversation.", "When a line turns green, press the microphone and speak." };
        dialogue.instructVoice = new[] { Sound("instruction 1", 2), Sound("instruction 2", 3) };
        // Set 1 has the family morning, while sets 2 and 3 share the playground lines. The empty
        // strings in those lines hold their places in the list like any other line.
        dialogue.convoLines = setNo == 1 ? new[]
        {
            "MOTHER: Time to wake up!", "MOTHER: Good morning! Did you sleep well?", "YOU: Good morning, Mother! Yes, I did.",
            "MOTHER: Breakfast is ready.", "FATHER: Good morning! Here is your milk.", "MOTHER: Would you like some juice too?",
            "FATHER: Let's eat together.", "MOTHER: Please pass the butter, dear.", "FATHER: Here you go.",
            "YOU: Please pass the honey.", "MOTHER: Here you are.", "YOU: Thank you, Mother!",
            "FATHER: It's time to go to school.", "MOTHER: Here is your lunch box.", "YOU: Thank you very much!",
            "MOTHER: You're welcome!", "FATHER: Have a nice day at school!", "YOU: Goodbye! See you later!",
            "MOTHER: Goodbye! Take care!"
        } : new[]
        {
            "You are at the playground. A girl is on the swing.", "GIRL: Wheee!", "Say something to the girl.",
            "", "GIRL: Do you want to play on the swing too?", "Answer the girl.",
            "", "Tell her your name.", "",
            "Answer Kim.", "", "KIM: Look, the slide is free!",
            "KIM: That was fun!", "FATHER: Kim, it's time to go home.", "KIM: Oh no, I have to go now.",
            "Say goodbye to Kim.", "KIM: Goodbye! See you tomorrow!"
        };
        // Four clips each for right and wrong replies, numbered 1 to 4.
        dialogue.corrAnswers = Enumerable.Range(1, 4).Select(i => Sound("right reply " + i, 3)).ToArray();
        dialogue.wrongAnswers = Enumerable.Range(1, 4).Select(i => Sound("wrong reply " + i, 3)).ToArray();
        dialogue.typingSpeed = 0.05f;
        dialogue.audio = dialogue.gameObject.AddComponent<AudioSource>();
        dialogue.audio2 = Make("Music", canvas).AddComponent<AudioSource>();
        // The music sits on an object of its own and plays as soon as the scene is built.
        dialogue.audio2.clip = Sound("music", 60);
        dialogue.audio2.Play();
        dialogue.instructDisplay = Label(canvas, "Dialogue", "");
        dialogue.timer = clock;
        dialogue.access_RecordingCanvas = recording.gameObject;
        dialogue.VoiceRecordedResult = recording.VoiceRecordedResult;
        dialogue.ChildAnim = Make("Kim", canvas).AddComponent<Animator>();
        dialogue.FatherAnim = Make("Father", canvas).AddComponent<Animator>();
        dialogue.ChoicesBox = Make("Choices", canvas, false);
        dialogue.Choice1Text = Label(dialogue.ChoicesBox, "Choice 1", "");
        dialogue.Choice2Text = Label(dialogue.ChoicesBox, "Choice 2", "");
        dialogue.InstructNxtBtn = Tap(canvas, "Next Instruction", dialogue.NextSentence).gameObject;
        dialogue.GetTouchBtn = Tap(canvas, "Touch", dialogue.FinishType).gameObject;
        Tap(canvas, "Pause", dialogue.FinishTextTypeForPause, dialogue.PauseAudio);
        Tap(canvas, "Resume", dialogue.FinishTextTypeForResume, dialogue.PlayAudio);
        // Record's only handler given here is PauseAudio2.
        dialogue.recordButton = Tap(canvas, "Record", dialogue.PauseAudio2);
        // Set 1 steps through its lines with nextConvoLine; sets 2 and 3 use
        // NextConvoLine_Intermediate.
        dialogue.ConvoNxtButton = Tap(canvas, "Next", setNo == 1 ? dialogue.nextConvoLine : dialogue.NextConvoLine_Intermediate);
        // These three start hidden, while Touch, Pause and Resume stay as made.
        foreach (var hidden in new[] { dialogue.InstructNxtBtn, dialogue.recordButton.gameObject, dialogue.ConvoNxtButton.gameObject })
            hidden.SetActive(false);
    }
}
