/*
 * Connects the settings screen to the persistent SettingsManager. It hands over the slider and
 * toggles, then sets each toggle from the same PlayerPrefs keys and defaults that the manager
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneStartup1 : MonoBehaviour
{
    public Slider volumeSlider;
    public Toggle vibrationToggle; 

    public Toggle VoiceToggle;

    public Toggle SpeekToggle;

    public Toggle FlashToggle;

    void Start()
    {
        if (SettingsManager.Instance != null)
        {
            Debug.Log("SettingsManager.Instance found");
            SettingsManager.Instance.SetUIElements(volumeSlider, vibrationToggle, VoiceToggle, SpeekToggle, FlashToggle);
            // Set after SetUIElements has added the listeners, so a change here fires the
            // handlers, which save the same value again.
            vibrationToggle.isOn = PlayerPrefs.GetInt("VibrationEnabled", 0) == 1;
            SpeekToggle.isOn = PlayerPrefs.GetInt("SpeekType", 0) == 1;
            FlashToggle.isOn = PlayerPrefs.GetInt("FlashType", 0) == 1;

            // The toggle is on only when the saved voice is "mei_happy", the same default that
            // SettingsManager.SetVoiceType writes for true.
            VoiceToggle.isOn = PlayerPrefs.GetString("VoiceType", "mei_happy") == "mei_happy";
        }

        if (SettingsManager.Instance == null)
        {
            Debug.Log("SettingsManager.Instance not found");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
