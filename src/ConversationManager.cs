/*
 * Types the narration lines, with voice clips, only when RecordingCanvas.SetNo is 1. After the
 * last line it shows a prompt and the first chalkboard word, enables recording, restarts the timer
 * and asks the RecordingCanvas for its question. prepareNextBtn_Listeners_Easy rewires the Next
 * button so one click checks the answer, moves to the next chalk word and has the timer check its
 * result dialog, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConversationManager : MonoBehaviour {
	
	public Button NextButton;
	public string[] narration;
	public Text easy_intro;
	/// <summary>
	/// These are default words, and the Inspector may replace them.
	/// </summary>
	public string[] chalkTexts = new string[] {"HELLO", "GOOD MORNING", "PLEASE", "THANK YOU", "GOODBYE"};
	public Text ChalkDisplay;
	public Button RecordBtn;

	int index;
	int index_chalk;
	public float typingSpeed;
	bool track_EndNarration;
	bool DetectTouch;
	bool No_Typing;
	bool Paused;
	public GameObject NxtBtn;
	public GameObject QNextBtn;
	public GameObject GetTouchBtn;
	public AudioSource audio;
	public AudioClip[] narraudio;
	public GameObject access_RecordingCanvas;

	public Text timer;

	// Use this for initialization
	void Start () 
	{
		//pause timer
		timer.GetComponent<timer> ().StopTimer ();

		if (RecordingCanvas.SetNo == 1) {
			Easy_Introduction ();
		}

	}

	// Update is called once per frame
	void Update () 
	{
		if (easy_intro.text == narration[index])
		{
			NxtBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Adds the whole word in one frame with no delay, so callers clear the board first.
	/// </summary>
	public void displayChalkText()
	{
		foreach (char letter in chalkTexts[index_chalk].ToCharArray()) 
		{
			ChalkDisplay.text += letter;
		}
	}

	/// <summary>
	/// After the last word, the board is cleared and index_chalk stays at the last index.
	/// </summary>
	public void NextChalk()
	{
		if (index_chalk < chalkTexts.Length - 1)
		{
			index_chalk++;
			ChalkDisplay.text = string.Empty;
			displayChalkText ();

		}
		else
		{
			ChalkDisplay.text = string.Empty;
		}
	}

	IEnumerator Type()
	{
		audio.clip=narraudio[index];
		audio.Play ();
		foreach (char letter in narration[index].ToCharArray())
		{
			easy_intro.text += letter;
			yield return new WaitForSeconds (typingSpeed);
			if (DetectTouch==true) 
			{
				DetectTouch = false;
				break;
			}

			if (Paused == true) 
			{	
				break;
			}
		}
	}

	public void FinishType()
	{
		if (No_Typing == false) 
		{
			DetectTouch = true;
			audio.Pause ();
			easy_intro.text = string.Empty;
			easy_intro.text = narration [index];
		}
		else if (No_Typing == true) 
		{
			GetTouchBtn.SetActive (false);
		}
	}

	public void FinishTextTypeForPause()
	{
		Paused = true;
	}
	/// <summary>
	/// While the narration of set 1 runs, Type has already left its loop, so the full narration
	/// line is written at once. After the narration, or in a set without it, the text stays.
	/// </summary>
	public void FinishTextTypeForResume()
	{
		Paused = false;
		if (No_Typing == false && RecordingCanvas.SetNo == 1) {
			easy_intro.text = string.Empty;
			easy_intro.text = narration [index];
		}
	}

	public void NextNarration()
	{
		DetectTouch = false;
		NxtBtn.SetActive (false);
		easy_intro.text = string.Empty;
		if (index < narration.Length - 1)
		{
			index++;
			easy_intro.text = string.Empty;
			StartCoroutine (Type ());
		}
		else
		{
			easy_intro.text = "Say 'Hello' to others when you meet them.";

			//resume timer
			timer.GetComponent<timer> ().PlayTimer ();

			// index_chalk starts at 0, so the first word shown is chalkTexts[0].
			displayChalkText ();

			NxtBtn.SetActive (false);
			QNextBtn.SetActive (true);
			track_EndNarration = true;
			RecordBtn.gameObject.SetActive (true);
		}
		if (track_EndNarration == true) 
		{
			No_Typing = true;
			audio.Stop ();
			access_RecordingCanvas.GetComponent <RecordingCanvas> ().ShowQuestion ();
			track_EndNarration = false;
		}
	}

	public void Easy_Introduction()
	{
		 StartCoroutine (Type ());
	}

	public void prepareNextBtn_Listeners_Easy()
	{
		// Removing earlier runtime listeners first means repeated calls do not add the handlers
		// twice.
		NextButton.onClick.RemoveAllListeners ();
		NextButton.onClick.AddListener (access_RecordingCanvas.GetComponent <RecordingCanvas> ().CheckPlayerAnswer);
		NextButton.onClick.AddListener(this.NextChalk);
		NextButton.onClick.AddListener (timer.GetComponent<timer>().CheckResultDialogAppears);

	}

	public void PauseAudio()
	{
		audio.Pause ();
	}

	public void PlayAudio()
	{
		audio.Play ();
	}

}
