using UnityEngine;

/// <summary>
/// Calls OpenJTalk.VoiceTypeInfo once on Start and does nothing else.
/// </summary>
public class VoiceTypeInfo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //登録されているVOICEROIDボイスを出力
        OpenJTalk.VoiceTypeInfo();
    }
}
