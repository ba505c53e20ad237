/*
 * Speaks the serialized text once at startup through OpenJTalk in the fixed voice
 * tohoku-f01-neutral.
 */
using UnityEngine;

public class Speak : MonoBehaviour
{
    [SerializeField]
    string text = "おはよう";

    void Start()
    {
        //ボイス「tohoku-f01-neutral」で音声読み上げ
        OpenJTalk.Speak(text, "tohoku-f01-neutral");
    }
}
