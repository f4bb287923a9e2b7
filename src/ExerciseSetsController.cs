/*
 * One exercise set, as the DataControllers hold it: its difficulty (as in Exercise_Sets), the points
 * each correct answer adds, and its questions.
 */
[System.Serializable]
public class ExerciseSetsController
{
    public string difficulty;
    public int pointsAddedForCorrectAnswer;
    public QuestionData[] questions;
}

[System.Serializable]
public class QuestionData
{
    public string questionText;
    public AnswerData[] answers;
}
