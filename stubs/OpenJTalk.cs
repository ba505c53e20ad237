// Stand-in for the OpenJTalk plug-in (text-to-speech with HTS voices): speaking writes one line
// with the voice and the text; SpeakStoppable takes time in proportion to the text.
using System;
using System.Threading;

public static class OpenJTalk
{
    static readonly string[] voices = { "mei_happy", "takumi_happy", "tohoku-f01-neutral", "tohoku-f01-happy", "tohoku-f01-sad" };
    static volatile int stops;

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

    // 一文字 0.1 秒かけて話し、話している間に StopSpeaking が呼ばれると止まる
    public static void SpeakStoppable(string text, string voiceName)
    {
        int started = stops;
        if (!Say(text, voiceName)) return;
        for (int i = 0; i < text.Length * 10 && stops == started; i++) Thread.Sleep(10);
        if (stops != started) Console.WriteLine("OpenJTalk: stopped " + voiceName);
    }

    public static void StopSpeaking() => stops++;

    public static void VoiceTypeInfo() => Console.WriteLine("OpenJTalk voices: " + string.Join(", ", voices));
}
