using UnityEngine;

public class VoicePlayer : MonoBehaviour
{
    // Store the VoiceData
    public VoiceData voiceData;

    public string voiceType;

    // Method to set the voice data directly without passing it in play method as an argument
    public void Initialize(VoiceData data)
    {
        voiceData = data;
    }

    public void PlayVoice()
    {
        // Speaks only after Initialize and only when the speak setting is on.
        // SettingsManager.Instance must exist.
        if (voiceData != null && SettingsManager.Instance.isSpeekType)
        {
            // Runs off the main thread, so PlayVoice returns before the speech ends.
            _ = System.Threading.Tasks.Task.Run(() => OpenJTalk.SpeakStoppable(voiceData.CommentText, voiceData.VoiceName));
        }
    }

}
