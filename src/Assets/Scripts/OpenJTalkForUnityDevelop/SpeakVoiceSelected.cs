/*
 * Speaks the serialized text once at startup in whichever voice is named by the Inspector-editable
 * voiceName field.
 */
using UnityEngine;


public class SpeakVoiceSelected : MonoBehaviour
{
    [SerializeField]
    string text = "おはようございます。今日は良い天気ですね。";
    [SerializeField]
    string voiceName = "tohoku-f01-sad";

    void Start()
    {
        //ボイスを選んで音声読み上げ
        OpenJTalk.Speak(text, voiceName);
    }
}
