/*
 * Holds a list of ItemFeature entries, which is replaced by a new empty list each time the
 * component is enabled. It also has a button handler that loads the speech-selection menu scene by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AvatarCustomization : MonoBehaviour
{
    public List<ItemFeature> features;
    public int currFeature = 0;

    private void OnEnable() {
        LoadFeatures();
    }

    private void OnDisable() {
        SaveFeatures();
    }

    private void LoadFeatures() {
        features = new List<ItemFeature>();
    }

    private void SaveFeatures() {
    }

    public void BacktoSpeechMenu() {
        SceneManager.LoadScene("Game Menu - Speech Selection");
    }
}
