using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class nowtime : MonoBehaviour
{
    /// <summary>
    /// Must hold at least one entry. Start indexes it with Random.Range(0, Count), whose int upper
    /// bound is exclusive.
    /// </summary>
    public List<string> comments = new List<string> { "頑張って！", "負けるな！", "君ならできる！" };

    public Text Comment;
    public Text ClockText;
    public Text Daytext;

    public string voiceName = "takumi_happy";
    public string comment;

    public VoicePlayer voicePlayer;


    /// <summary>
    /// Needs a VoicePlayer in the scene, because FindObjectOfType returns null otherwise.
    /// </summary>
    void Start()
    {
        // Find the VoicePlayer instance
        voicePlayer = FindObjectOfType<VoicePlayer>();

        //登録されているVOICEROIDボイスを出力
        OpenJTalk.VoiceTypeInfo();

        // Select a comment randomly
        comment = comments[Random.Range(0, comments.Count)];
        Comment.text = comment;
        // Overwritten from SettingsManager.VoiceType, so the Inspector value of voiceName has no
        // effect on playback.
        voiceName = SettingsManager.VoiceType;

        // Create a new VoiceData instance with the current comment and voiceName
        VoiceData data = new VoiceData
        {
            CommentText = Comment.text,
            VoiceName = voiceName
        };

        // Initialize the VoicePlayer with the VoiceData
        voicePlayer.Initialize(data);

        // Play the voice
        voicePlayer.PlayVoice();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame. ddd below is the current culture's abbreviated weekday name.
        ClockText.text = System.DateTime.Now.ToString("HH:mm:ss");
        Daytext.text = System.DateTime.Now.ToString("yyyy年MM月dd日(ddd)");
    }
}
