/*
 * Runs the loading screen. At start it requests a web page; if that works the bar speed is set to
 * 20, and if it fails an alert is shown instead. The same coroutine then shows random tips every
 * five seconds. Each frame the bar grows by speed times frame time, and once it reaches 100 the
 * static flags set by the calling scene choose the next scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour
{

	public Transform LoadingBar;
	public GameObject internetAlert;
	public Text action;

	[SerializeField] private float currentAmount;
	[SerializeField] private float speed;

	public static bool ChangedPlayer = false;
	public static bool NewPlayer = false;
	public static bool FromExerciseScene = false;

	public Text TipDisplay;

	IEnumerator checkInternetConnection(System.Action<bool> action)
	{
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any request error counts as having no connection.
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}

		string[] msgs = {
			"Make sure to speak in a clear and firm tone to hear your voice.",
			"Finish an exercise set to win an avatar item!",
			"Please make sure to have a stable internet connection to play the game.",
			"Try to play the app in a quiet place for it to hear your voice properly.",
			"There are four types of speech exercises to choose from!",
			"You can enable an alarm feature for monitoring purposes!",
			"Click your avatar to see what they can say to you!",
			"Need some help? Click the question mark found on the speech menu for further instructions."
		};

		// Shows eight tips, one for each message, picked at random so some can repeat, and stops
		// after about 40 seconds.
		for(int i = 0; i < msgs.Length; i++) 
		{
			int rand = Random.Range(0, msgs.Length);
			TipDisplay.text = msgs[rand];
			yield return new WaitForSeconds(5.0f);
		}	
	}

	private void Start()
	{		
		StartCoroutine(checkInternetConnection((isConnected) =>
		 {
			if(isConnected) {
				// At 20 units a second the bar goes from 0 to 100 in about five seconds; without a
				// connection it moves at whatever speed the inspector gives.
				speed = 20.0f;
			} else {
				internetAlert.SetActive(true);
			}
		}));
		
	}

    private void Update()
    {
		if(currentAmount < 100) 
		{
			currentAmount += speed * Time.deltaTime;
			// NewPlayer is checked before ChangedPlayer, so a new player sees the preparing
			// message even if both flags are set.
			if(NewPlayer) 
			{
				action.text = "Preparing your game data....";
			} else if(ChangedPlayer)
			{
				action.text = "Loading your game data...";
			} else if(FromExerciseScene) 
			{
				action.text = "Preparing exercise set questions...";
			}
		} else
		{
			// A changed or new player both go to speech selection, the exercise flag stays in this
			// scene, and with no flag set the start menu loads.
			if (ChangedPlayer)
			{
				
				SceneManager.LoadScene("Game Menu - Speech Selection");
			}
			else if (NewPlayer)
			{
				SceneManager.LoadScene("Game Menu - Speech Selection");
			}
			else if (FromExerciseScene) 
			{
				//do nothing
			} 
			else 
			{
				SceneManager.LoadScene("Start Menu");
			}

			if(currentAmount >= 100) 
			{
				// Both flags are cleared so that the next visit to this scene does not reuse them;
				// FromExerciseScene is left as it is.
				NewPlayer = false;
				ChangedPlayer = false;
			}
		}		

		LoadingBar.GetComponent<Image>().fillAmount = currentAmount / 100;
    }

    public void ResetApp() 
	{
		Application.Quit();
	}
}
