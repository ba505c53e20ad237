/*
 * Gives callers two public methods for speech they can stop. StartSpeaking runs
 * OpenJTalk.SpeakStoppable on a thread-pool task so the caller is not blocked, and Stop calls
 * OpenJTalk.StopSpeaking to end it.
 */
using UnityEngine;

public class Stoppable : MonoBehaviour
{
    [SerializeField]
    string text = "おはようございます。今日は良い天気ですね。";
    [SerializeField]
    string voiceName = "tohoku-f01-happy";

    public void StartSpeaking() {
        // The task is discarded on purpose, so the call returns at once and any exception stays
        // inside the task.
        _ = System.Threading.Tasks.Task.Run(()=>OpenJTalk.SpeakStoppable(text, voiceName));
    }

    public void Stop() {
        OpenJTalk.StopSpeaking();
    }
}
