/*
 * Plain holder that pairs a line of text with the voice name used to speak it, passed to
 * VoicePlayer.Initialize.
 */
using UnityEngine;

public class VoiceData
{
    public string CommentText { get; set; }
    public string VoiceName { get; set; }
}
