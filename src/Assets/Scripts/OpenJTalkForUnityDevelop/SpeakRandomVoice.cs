/*
 * Passes the serialized text to OpenJTalk.SpeakRandomVoice once at startup, so the voice choice is
 * left to that call.
 */
using UnityEngine;


public class SpeakRandomVoice : MonoBehaviour
{
    [Header("実行するたびに声が変わります")]
    [SerializeField]
    string text = "おはようございます。今日は良い天気ですね。";

    void Start()
    {
        //実行するたびに声が変わります
        OpenJTalk.SpeakRandomVoice(text);
    }
}
