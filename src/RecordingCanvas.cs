/*
 * Asks the questions of the chosen exercise set and checks what the speech recogniser heard. The
 * set is number SetNo of the DataController of the selected speech type; a heard text that equals
 * a correct answer, ignoring case, adds the set's points to playerScore. After the last question
 * finishedSet is raised for the exercise script, and further checks change nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecordingCanvas : MonoBehaviour
{
    public static int SetNo;
    public static bool finishedSet;
    public static int playerScore;
    public static string tmp_difficulty;
    public static int tmp_setno;

    public AudioSource myaudio;
    public Text questionDisplay;
    //What the speech recogniser heard
    public Text VoiceRecordedResult;

    private ExerciseSetsController currentSet;
    private int questionIndex;

    void Start()
    {
        playerScore = 0;
        finishedSet = false;

        if (SpeechMenu.selected_speech_type == 1)
        {
            currentSet = FindObjectOfType<DataController>().GetCurrentExerciseSetData(SetNo);
        }
        else if (SpeechMenu.selected_speech_type == 2)
        {
            currentSet = FindObjectOfType<DataController2>().GetCurrentExerciseSetData2(SetNo);
        }
        else if (SpeechMenu.selected_speech_type == 3)
        {
            currentSet = FindObjectOfType<DataController3>().GetCurrentExerciseSetData3(SetNo);
        }
        else
        {
            currentSet = FindObjectOfType<DataController4>().GetCurrentExerciseSetData4(SetNo);
        }
        tmp_difficulty = currentSet.difficulty;
        tmp_setno = SetNo;

        ShowQuestion();
    }

    public void ShowQuestion()
    {
        questionDisplay.text = currentSet.questions[questionIndex].questionText;
        VoiceRecordedResult.text = string.Empty;
        myaudio.Play();
    }

    public void CheckPlayerAnswer()
    {
        if (questionIndex >= currentSet.questions.Length)
        {
            return;
        }

        foreach (AnswerData answer in currentSet.questions[questionIndex].answers)
        {
            if (answer.isCorrect && String.Equals(answer.answerText, VoiceRecordedResult.text, StringComparison.OrdinalIgnoreCase))
            {
                playerScore += currentSet.pointsAddedForCorrectAnswer;
                break;
            }
        }

        questionIndex++;
        if (questionIndex < currentSet.questions.Length)
        {
            ShowQuestion();
        }
        else
        {
            finishedSet = true;
        }
    }

    public void PauseAudio()
    {
        myaudio.Pause();
    }
}
