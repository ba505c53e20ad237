// Stand-in for the OpenJTalk plug-in (text-to-speech with HTS voices): speaking writes one line
// with the voice and the text; SpeakStoppable takes time in proportion to the text.
using System;
using System.Threading;

public static class OpenJTalk
{
    static readonly string[] voices = { "mei_happy", "takumi_happy", "tohoku-f01-neutral", "tohoku-f01-happy", "tohoku-f01-sad" };
    static volatile bool stopRequested;

    static bool Say(string text, string voiceName)
    {
        if (Array.IndexOf(voices, voiceName) < 0)
        {
            Console.WriteLine("OpenJTalk: unknown voice " + voiceName);
            return false;
        }
        Console.WriteLine($"OpenJTalk [{voiceName}]: {text}");
        return true;
    }

    public static void Speak(string text, string voiceName) => Say(text, voiceName);

    public static void SpeakRandomVoice(string text) => Say(text, voices[new Random().Next(voices.Length)]);

    // 一文字 0.1 秒かけて話し、StopSpeaking で途中で止まる
    public static void SpeakStoppable(string text, string voiceName)
    {
        stopRequested = false;
        if (!Say(text, voiceName)) return;
        for (int i = 0; i < text.Length * 10 && !stopRequested; i++) Thread.Sleep(10);
        if (stopRequested) Console.WriteLine("OpenJTalk: stopped " + voiceName);
    }

    public static void StopSpeaking() => stopRequested = true;

    public static void VoiceTypeInfo() => Console.WriteLine("OpenJTalk voices: " + string.Join(", ", voices));
}
