/*
 * Each frame while playing, adds speed-scaled frame time to a running total, shows it as hh:mm:ss
 * on the attached Text, and copies it to a static string that other code reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {
    private Text text;
    private float theTime;
    public float speed = 1f;
    public GameObject resultDialog;
    public static string timer_value;
    void Start () {
        text = GetComponent<Text>();
    }
    private bool playing = true;
	// Update is called once per frame
	void Update () {
        if (playing) {
            // At speed 2, a 0.5 second frame adds one second.
            theTime += Time.deltaTime * speed;
            // Example: a total of 3725 seconds shows as 01:02:05.
            string seconds = Mathf.Floor(theTime % 60).ToString("00");
            string minutes = Mathf.Floor((theTime % 3600) / 60).ToString("00");
            string hour = Mathf.Floor((theTime % 216000) / 3600).ToString("00");
            text.text = hour + ":" + minutes + ":" + seconds;
            timer_value = text.text;
        }   
	}
    public void PlayTimer() {
        playing = true;
    }
    public void StopTimer() {
        playing = false;
    }

    public void CheckResultDialogAppears()
    {
        // Pauses only once the set is finished; otherwise the clock keeps running.
        if (RecordingCanvas.finishedSet)
        {
            StopTimer();
        }
    }
}
