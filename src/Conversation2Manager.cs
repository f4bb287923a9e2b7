/*
 * Types narrated instructions one letter at a time with matching voice clips, then steps through a
 * scripted dialogue held in convoLines and indexed by the static convo_index. Start stops the
 * timer and begins typing. NextSentence moves through the instructions and, after the last one,
 * restarts the timer and calls startConvo, which asks the RecordingCanvas to show its question.
 * There are two ways to step the dialogue: nextConvoLine ends once the index passes 17, while
 * NextConvoLine_Intermediate calls CheckAnswer first and ends at 16. The typing coroutine and the
 * button handlers share the DetectTouch, Paused and No_Typing flags.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Conversation2Manager : MonoBehaviour {
	public string[] instructions;
	public AudioClip[] instructVoice;
	public string[] convoLines;
	public AudioClip[] convoVoices;
	public AudioClip[] corrAnswers;
	public AudioClip[] wrongAnswers;
	public GameObject InstructNxtBtn;
	public Button recordButton;
	public Button ConvoNxtButton; 
	public GameObject GetTouchBtn;
	public AudioSource audio;
	public Text instructDisplay;
	public Text timer;
	public float typingSpeed;
	bool DetectTouch;
	bool TrackEndInstructions;
	bool No_Typing;
	bool Paused;
	bool StartedConvo;
	int index;
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start resets it to 0 each time the scene
	/// opens.
	/// </summary>
	public static int convo_index;

	public GameObject access_RecordingCanvas;
	public Animator ChildAnim;
	public Animator FatherAnim;
	public GameObject ChoicesBox;
	public Text Choice1Text;
	public Text Choice2Text;
	public Text VoiceRecordedResult;

	/// <summary>
	/// Set to true only when the choice-based dialogue reaches index 16. It is static, so other
	/// scripts can read it without an instance.
	/// </summary>
	public static bool EndedConvo_forCanvas;
	public AudioSource audio2;
	// Use this for initialization
	void Start () 
	{
		convo_index = 0;
		StartedConvo = false;
		EndedConvo_forCanvas = false;

		//pause the timer at this part of the convo
		timer.GetComponent<timer> ().StopTimer ();

		StartCoroutine (Type ());
	}

	// Update is called once per frame
	void Update () 
	{
		// Polled every frame, so the next button appears both when typing finishes and when
		// FinishType fills the whole line at once.
		if (instructDisplay.text == instructions[index]) 
		{
			InstructNxtBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Appends one character every typingSpeed seconds while the clip plays. A touch or a pause
	/// ends the loop after the current wait. DetectTouch is consumed here, but Paused is cleared
	/// only by FinishTextTypeForResume.
	/// </summary>
	IEnumerator Type()
	{
		audio.clip=instructVoice[index];
		audio.Play ();
		foreach (char letter in instructions[index].ToCharArray()) 
		{
			instructDisplay.text += letter;
			yield return new WaitForSeconds (typingSpeed);
			// The check comes after the wait, so no further letter is added to text that
			// FinishType has already filled.
			if (DetectTouch==true) 
			{
				DetectTouch = false;
				break;
			}
			if (Paused==true) 
			{	
				break;
			}
		}
	}

	public void NextSentence()
	{
		DetectTouch = false;
		InstructNxtBtn.SetActive (false);
		instructDisplay.text = string.Empty;

		// With three instructions, index runs 0 to 2. The call made at index 2 takes the else
		// branch and starts the conversation.
		if (index < instructions.Length - 1)
		{
			index++;
			instructDisplay.text = string.Empty;
			StartCoroutine (Type ());

		}
		else
		{
			instructDisplay.text = string.Empty;

			//Resume timer right before conversation starts
			timer.GetComponent<timer>().PlayTimer();

			InstructNxtBtn.SetActive (false);
			ConvoNxtButton.gameObject.SetActive (true);
			TrackEndInstructions = true;
		}

		// TrackEndInstructions is set only in the else branch, so this block runs once, right
		// after the last instruction.
		if (TrackEndInstructions == true) 
		{
			// From now on, FinishType hides the touch button instead of refilling instruction
			// text.
			No_Typing = true;
			StartedConvo = true;
			audio.Stop ();
			startConvo ();
			TrackEndInstructions = false;
		}
	}

	/// <summary>
	/// Skips the typing animation by showing the whole current instruction and pausing its voice
	/// clip.
	/// </summary>
	public void FinishType()
	{
		if (No_Typing == false) 
		{
			DetectTouch = true;
			audio.Pause ();
			instructDisplay.text = string.Empty;
			instructDisplay.text = instructions [index];
		}
		else if (No_Typing == true) 
		{
			GetTouchBtn.SetActive (false);
		}
	}
		
	public void startConvo()
	{
		instructDisplay.text = string.Empty;
		// convo_index is 0 here, because Start reset it.
		instructDisplay.text = convoLines [convo_index];
		ConvoNxtButton.gameObject.SetActive (true);

		InstructNxtBtn.SetActive (false);

		access_RecordingCanvas.GetComponent <RecordingCanvas> ().ShowQuestion ();
	}
		
	public void nextConvoLine(){
	
		convo_index++;
		instructDisplay.text = string.Empty;
		// The index is held at 18. For example, a call at 18 increments it to 19 and then sets it
		// back to 18. The else branch below then shows convoLines[18], so the array must hold at
		// least 19 entries.
		if (convo_index > 17) 
		{
			instructDisplay.text = string.Empty;
			convo_index = 18;
			access_RecordingCanvas.GetComponent<RecordingCanvas> ().CheckPlayerAnswer ();

			//pause timer when dialog ends
			timer.GetComponent<timer>().StopTimer();
		}

		// Indexes 1 and 15 are built here so they include the player's name. The green indexes are
		// the player's turns, and they enable recording.
		if (convo_index == 1) {
			instructDisplay.color = Color.white;
			instructDisplay.text = "MOTHER: Good morning, "+PlayerSelect.plName+"! Did you sleep well?";
			recordButton.gameObject.SetActive (false);
		} else if (convo_index == 2 || convo_index == 9 || convo_index == 11 ||  convo_index == 14 || convo_index == 17) {
			instructDisplay.color = Color.green;
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		} else if (convo_index == 15) {
			instructDisplay.color = Color.white;
			instructDisplay.text = "MOTHER: You're welcome, "+PlayerSelect.plName;
			recordButton.gameObject.SetActive (false);
		} else {
			instructDisplay.color = Color.white;
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (false);
		}
     }

	public void PauseAudio()
	{
		audio.Pause ();
     }

	public void PlayAudio()
	{
		audio.Play ();
    }

	public void FinishTextTypeForPause()
	{
		Paused = true;
	}
	/// <summary>
	/// During the conversation of set 1, this redraws the current line with the same colour rules as
	/// nextConvoLine; the choice-based dialogue stays as it is. Before the conversation, Type has
	/// already stopped, so the full instruction is shown and Paused is cleared.
	/// </summary>
	public void FinishTextTypeForResume()
	{
		if (StartedConvo == true && RecordingCanvas.SetNo == 1) 
		{
			if (convo_index == 1) 
			{
				instructDisplay.color = Color.white;
				instructDisplay.text = "MOTHER: Good morning, " + PlayerSelect.plName + "! Did you sleep well?";
			} 
			else if (convo_index == 2 || convo_index == 9 || convo_index == 11 || convo_index == 14 || convo_index == 17) 
			{
				instructDisplay.color = Color.green;
				instructDisplay.text = convoLines [convo_index];
				recordButton.gameObject.SetActive (true);
			}
			else if (convo_index == 15) {
				instructDisplay.color = Color.white;
				instructDisplay.text = "MOTHER: You're welcome, "+PlayerSelect.plName;
			}
			else 
			{
				instructDisplay.color = Color.white;
				instructDisplay.text = convoLines [convo_index];
				recordButton.gameObject.SetActive (false);
			}
		} 
		else if (StartedConvo == false) 
		{
			Paused = false;
			instructDisplay.text = string.Empty;
			instructDisplay.text = instructions [index];
		}
	}
		
	/// <summary>
	/// CheckAnswer runs before the increment, so the reply line at the next index is rewritten
	/// before it is displayed.
	/// </summary>
	public void NextConvoLine_Intermediate()
	{
		audio.Pause ();
		CheckAnswer ();
		convo_index++;
		instructDisplay.text = string.Empty;

		// The else branch below still runs at 16 and shows convoLines[16].
		if (convo_index == 16) 
		{
			instructDisplay.text = string.Empty;
			EndedConvo_forCanvas = true;
			access_RecordingCanvas.GetComponent <RecordingCanvas> ().CheckPlayerAnswer ();
			access_RecordingCanvas.GetComponent <RecordingCanvas> ().PauseAudio ();

			//pause timer when dialog ends
			timer.GetComponent<timer>().StopTimer();
		}

		if (convo_index == 1) {
			ChildAnim.SetTrigger ("KimAppears");
			instructDisplay.color = Color.white;
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (false);
		}
		else if (convo_index == 2) {
			ChoicesBox.SetActive (true);
			Choice1Text.text = "Hello!";
			Choice2Text.text = "What are you doing?";
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		}
		else if (convo_index == 5) {
			ChoicesBox.SetActive (true);
			Choice1Text.text = "Yes, can I use it after you?";
			Choice2Text.text = "Yes, so give it to me!";
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		}
		else if (convo_index == 7) {
			ChoicesBox.SetActive (true);
			Choice1Text.text = "I don't want to tell you!";
			Choice2Text.text = "My name is "+PlayerSelect.plName;
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		}
		else if (convo_index == 9) {
			ChoicesBox.SetActive (true);
			Choice1Text.text = "Of course, I would love to be your friend.";
			Choice2Text.text = "I guess...";
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		}
		else if (convo_index == 13) {
			FatherAnim.SetTrigger ("FatherAppears");
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (false);
		}
		else if (convo_index == 15) {
			ChoicesBox.SetActive (true);
			Choice1Text.text = "Okay.";
			Choice2Text.text = "Goodbye!";
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (true);
		}
		else {
			instructDisplay.color = Color.white;
			instructDisplay.text = convoLines [convo_index];
			recordButton.gameObject.SetActive (false);
			ChoicesBox.SetActive (false);
		}
     }

	/// <summary>
	/// Compares the recognised text with the polite phrase for the current question. It writes the
	/// character's reply into the next convoLines slot and picks the clip from corrAnswers or
	/// wrongAnswers at the same position, 0 to 3.
	/// </summary>
	public void CheckAnswer()
	{
		if (convo_index == 2) 
		{
			
			string expectedAnswer = "hello";

			// Case is ignored, as in the other questions.
			if( String.Equals(expectedAnswer, VoiceRecordedResult.text, StringComparison.OrdinalIgnoreCase))
			{
				convoLines[3]="GIRL: It's so nice to see someone here at the playground. I feel lonely just playing by myself you see.";
				audio.clip=corrAnswers[0];
				audio.PlayScheduled (AudioSettings.dspTime + 0.9f);
			}
			else 
			{ 
				convoLines[3]="GIRL: Oh. Umm...I'm just playing by myself with the swing.";
				audio.clip=wrongAnswers[0];
				audio.PlayScheduled (AudioSettings.dspTime + 0.9f);
			}
		} 

		else if (convo_index == 5)
		{
			string expectedAnswer = "yes can i use it after you";

			if( String.Equals(expectedAnswer, VoiceRecordedResult.text, StringComparison.OrdinalIgnoreCase))
			{
				convoLines[6]="GIRL: Of course! By the way, my name is Kim. What's your name?";
				audio.clip=corrAnswers[1];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
			else 
			{
				convoLines[6]="GIRL: Wow. You seem to really like swings huh? By the way, my name is Kim. What's your name?";
				audio.clip=wrongAnswers[1];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
		}

		else if (convo_index == 7) 
		{
			// The expected text is built from the player's name. For example, the name "Ana" gives
			// "my name is ana", and case is ignored when comparing.
			string expectedAnswer = "my name is "+ PlayerSelect.plName.ToLower();

			if( String.Equals(expectedAnswer, VoiceRecordedResult.text, StringComparison.OrdinalIgnoreCase))
			{
				convoLines[8]="KIM: What a cool name! Can we be friends?";
				audio.clip=corrAnswers[2];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
			else 
			{
				convoLines[8]="KIM: If you don't want to tell me, I guess that's fine...Can we still be friends at least?";
				audio.clip=wrongAnswers[2];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
		}

		else if (convo_index == 9) 
		{
			// The expected phrase has no comma, so the recognised text must also match without
			// punctuation.
			string expectedAnswer = "of course I would love to be your friend";

			if( String.Equals(expectedAnswer, VoiceRecordedResult.text, StringComparison.OrdinalIgnoreCase))
			{
				convoLines[10]="KIM: You're so nice! Come on, let's play over here.";
				audio.clip=corrAnswers[3];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
			else 
			{
				convoLines[10]="KIM: You seem really shy huh? Let's play together so you can feel more comfortable!";
				audio.clip=wrongAnswers[3];
				audio.PlayScheduled (AudioSettings.dspTime + 0.12f);

			}
		}
	}

	public void PauseAudio2()
	{
		// Stop, unlike Pause, means the next play of audio2 starts from the beginning.
		audio2.Stop ();
	}
}
