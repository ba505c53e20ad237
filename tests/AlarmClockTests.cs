/*
 * Drives the alarm app without a screen: Program.Start opens a scene, Program.Command sends UI
 * input, Engine.Frame moves the engine clock, and the tests check scene names, UI values, alarm
 * lists, the saved prefs file and console lines. Each test points PLAYER_PREFS at a fresh temp
 * file and redirects Console.Out into a StringWriter, and Dispose undoes both. Sound, vibration
 * and speech are checked only by counting captured lines, so the shared console is why parallel
 * test runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テストはホストのシーンを使い、エンジンの時計を進めて確かめる
public class AlarmClockTests : IDisposable
{
    /// <summary>
    /// Path.GetTempFileName creates an empty file, so every test starts with no saved prefs.
    /// </summary>
    readonly string prefsPath = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The real writer is kept so Dispose can restore it; otherwise later tests would keep writing
    /// into this test's StringWriter.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public AlarmClockTests()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", prefsPath);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsPath);
    }

    string Output
    {
        // Speech can write from other threads. Locking on Console.Out, the writer that SetOut
        // installed, keeps ToString from running in the middle of a write.
        get { lock (Console.Out) return output.ToString(); }
    }

    /// <summary>
    /// This counts matching lines, not matches. A line that contains the text twice still counts
    /// once.
    /// </summary>
    int Count(string text) => Output.Split('\n').Count(line => line.Contains(text));

    bool WaitFor(string text, int count = 1)
    {
        // This polls every 50 ms, up to 100 times, so it waits about 5 seconds for output from
        // other threads before failing.
        for (int i = 0; i < 100 && Count(text) < count; i++) Thread.Sleep(50);
        return Count(text) >= count;
    }

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
            // A zero-length frame lets the engine handle the command, such as a scene load, before
            // the next command runs, and the alarm clock does not move.
            Engine.Frame(0);
        }
    }

    static void Tick(float seconds)
    {
        // Each frame adds 0.1 s, so Tick(2) runs about twenty frames.
        for (float t = 0; t < seconds; t += 0.1f) Engine.Frame(0.1f);
    }

    // 分の変わり目なら待ち、鳴るまでに次の分へまたがないようにする
    static DateTime ThisMinute()
    {
        while (DateTime.Now.Second >= 58) Thread.Sleep(100);
        return DateTime.Now;
    }

    /// <summary>
    /// Only the hour and minute are typed, so the date part of time has no effect.
    /// </summary>
    static void SetAlarm(DateTime time, int playlist = 0) =>
        Do($"type Hour {time.Hour}", $"type Minute {time.Minute}", $"select Playlist {playlist}", "click Set");

    [Fact]
    public void ButtonsOpenTheirScenes()
    {
        Program.Start("Opning");
        // Each name is a button in the scene reached by the previous click, so this order walks a
        // path through all the screens.
        foreach (string scene in new[] { "Morning", "Alarm", "Opning", "Sleeping", "SleepingAlarm", "Sleeping", "Opning", "Setting", "Opning" })
        {
            Do("click " + scene);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void SettingAWakeUpAlarmAddsItOncePerTime()
    {
        Program.Start("Alarm");
        // Set is clicked twice with the same time to check that a repeated time is not added a
        // second time.
        Do("type Hour 7", "type Minute 30", "select Playlist 1", "click Set", "click Set");

        // The hour is not zero-padded here, unlike the Morning list.
        Assert.Equal("7:30:00", Program.Find<Text>("AlarmText").text);
        AlarmData alarm = Assert.Single(AlarmFunction.Instance.wakeUpAlarms);
        Assert.Equal(new TimeSpan(7, 30, 0), alarm.alarmTime.TimeOfDay);
        Assert.True(alarm.isEnabled);
        Assert.Same(AlarmFunction.Instance.シンプル, alarm.alarmPlaylist);
        Assert.Empty(AlarmFunction.Instance.sleepAlarms);
    }

    [Fact]
    public void SettingASleepAlarmGoesToSleepAlarms()
    {
        Program.Start("SleepingAlarm");
        Do("type Hour 23", "type Minute 5", "click Set");

        Assert.Equal(new TimeSpan(23, 5, 0), Assert.Single(AlarmFunction.Instance.sleepAlarms).alarmTime.TimeOfDay);
        Assert.Empty(AlarmFunction.Instance.wakeUpAlarms);
    }

    [Fact]
    public void DueAlarmPlaysOneClipOfItsPlaylistOnce()
    {
        Program.Start("Alarm");
        // The alarm two minutes in the past must not ring. The alarm for the current minute must
        // play one clip, only once, within about 20 frames.
        SetAlarm(DateTime.Now.AddMinutes(-2), 2);
        SetAlarm(ThisMinute());
        Tick(2);

        Assert.Equal(1, Count("AudioSource: plays 緊急事態"));
        Assert.Equal(0, Count("優雅"));
        Assert.True(AlarmFunction.Instance.wakeUpAlarms[1].alarmTime > DateTime.Now); // 過ぎた時刻は翌日に鳴る
        Assert.Equal(0, Count("vibrates"));
        Assert.False(Program.Find<Image>("Flash").gameObject.activeSelf);
    }

    [Fact]
    public void SwitchedOffAlarmStaysSilent()
    {
        Program.Start("Alarm");
        SetAlarm(ThisMinute());
        // The alarm is switched off from the Morning list before any frame moves the clock.
        Do("click Morning", "toggle Enabled off");
        Tick(2);

        Assert.Equal(0, Count("AudioSource: plays"));
    }

    [Fact]
    public void WithVibrationAndFlashADueAlarmVibratesAndBlinks()
    {
        Program.Start("Setting");
        // Vibration and flash are saved first, then the scenes are walked to SleepingAlarm, so
        // this alarm goes to sleepAlarms.
        Do("toggle Vibration on", "toggle Flash on", "click Opning", "click Sleeping", "click SleepingAlarm");
        SetAlarm(ThisMinute());
        // The flash is lit 0.5 s after the alarm and changes state on each 0.1 s frame. After
        // about six more seconds it is off again.
        Tick(0.5f);
        GameObject flash = Program.Find<Image>("Flash").gameObject;
        Assert.True(flash.activeSelf);
        Tick(0.1f);
        Assert.False(flash.activeSelf);
        Tick(0.1f);
        Assert.True(flash.activeSelf);
        Tick(6);

        Assert.False(flash.activeSelf);
        Assert.Equal(1, Count("Handheld: the device vibrates"));
        Assert.Equal(0, Count("AudioSource: plays"));
    }

    [Fact]
    public void MorningListsAlarmsAndItsTogglesSwitchThem()
    {
        Program.Start("Alarm");
        SetAlarm(new DateTime(1, 1, 1, 7, 30, 0));
        SetAlarm(new DateTime(1, 1, 1, 6, 5, 0));
        Do("click Morning");

        Assert.Equal("06:05", Program.Find<Text>("AlarmItem(Clone)#1").text);
        Assert.Equal("07:30", Program.Find<Text>("AlarmItem(Clone)#2").text);
        Assert.Equal("06:05", Program.Find<Text>("AlarmTime").text);
        Do("toggle Enabled#2 off");
        Assert.True(AlarmFunction.Instance.wakeUpAlarms[0].isEnabled);
        Assert.False(AlarmFunction.Instance.wakeUpAlarms[1].isEnabled);
    }

    [Fact]
    public void ClockShowsTimeDateAndSpeaksACommentOnlyWhenSpeechIsOn()
    {
        Program.Start("Opning");
        // Speech is off when no prefs are saved, so no speaking line may appear.
        Tick(0.3f);
        Assert.Equal(0, Count("OpenJTalk ["));
        Assert.Equal(DateTime.Now.ToString("yyyy年MM月dd日(ddd)"), Program.Find<Text>("Daytext").text);
        TimeSpan shown = TimeSpan.Parse(Program.Find<Text>("ClockText").text);
        Assert.True((DateTime.Now.TimeOfDay - shown).Duration() < TimeSpan.FromSeconds(2));

        // The prefs are set before the scene is restarted, so the new scene reads speech on with
        // this voice.
        PlayerPrefs.SetInt("SpeekType", 1);
        PlayerPrefs.SetString("VoiceType", "takumi_happy");
        Program.Start("Opning");
        string comment = Program.Find<Text>("Comment").text;
        Assert.Contains(comment, UnityEngine.Object.FindObjectOfType<nowtime>().comments);
        Assert.True(WaitFor("OpenJTalk [takumi_happy]: " + comment));
    }

    [Fact]
    public void SettingsAreSavedHandedOnAndShownAgain()
    {
        Program.Start("Setting");
        Do("toggle Vibration on", "toggle Voice off", "toggle Speak on", "toggle Flash on", "slide Volume 0.25");

        // Only the changed settings are in the file. Turning Voice off stores takumi_happy, and
        // the volume is not in the file. Both sides are sorted, so line order does not matter.
        Assert.Equal(new[] { "VibrationEnabled\t1", "SpeekType\t1", "FlashType\t1", "VoiceType\ttakumi_happy" }.OrderBy(l => l), File.ReadAllLines(prefsPath).OrderBy(l => l));
        Assert.True(AlarmFunction.Instance.isVibrationEnabled);
        Assert.True(AlarmFunction.Instance.isFlashType);
        Assert.Equal(0.25f, AlarmFunction.Instance.audioSource.volume);
        // Moving the slider applies the volume and plays the test sound once at that volume.
        Assert.Equal(1, Count("AudioSource: plays testSound once at volume 0.25"));

        // Leaving and reopening Setting must rebuild every control from the saved state.
        Do("click Opning", "click Setting");
        Assert.True(Program.Find<Toggle>("Vibration").isOn);
        Assert.False(Program.Find<Toggle>("Voice").isOn);
        Assert.True(Program.Find<Toggle>("Speak").isOn);
        Assert.True(Program.Find<Toggle>("Flash").isOn);
        Assert.Equal(0.25f, Program.Find<Slider>("Volume").value);
    }

    [Fact]
    public void DarkThemeIsAppliedSavedAndKept()
    {
        Program.Start("Setting");
        Do("toggle Theme on", "click Opning");

        Assert.Equal(Color.black, Camera.main.backgroundColor);
        Assert.Equal(Color.white, Program.Find<Text>("Comment").color);
        Assert.Equal(Color.black, Program.Find<Image>("Background").color);
        Assert.Equal(Color.white, Program.Find<Image>("Flash").color);
        Assert.Contains("Theme\t1", File.ReadAllLines(prefsPath));

        // Restarting the scene must read the Theme flag back, and turning it off must restore the
        // light colours.
        Program.Start("Setting");
        Assert.True(Program.Find<Toggle>("Theme").isOn);
        Do("toggle Theme off");
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        Assert.Equal(Color.white, Program.Find<Image>("Background").color);
    }

    [Fact]
    public void SamplesSpeakAtStartAndStopEndsTheStoppableOne()
    {
        Program.Start("SampleScene");

        string[] lines = Output.Split('\n');
        Assert.Contains("OpenJTalk [tohoku-f01-neutral]: おはよう", lines);
        Assert.Contains("OpenJTalk [tohoku-f01-sad]: おはようございます。今日は良い天気ですね。", lines);
        // Three lines are spoken when the scene starts, and the voice list is printed once.
        Assert.Equal(3, Count("OpenJTalk ["));
        Assert.Equal(1, Count("OpenJTalk voices: mei_happy, takumi_happy"));
        // 乱数の声が同じ tohoku-f01-happy のこともあるので、もう一行増えるのを待つ
        int spoken = Count("OpenJTalk [tohoku-f01-happy]");
        Do("click Start");
        Assert.True(WaitFor("OpenJTalk [tohoku-f01-happy]", spoken + 1));
        // SpeakStoppable takes 0.1 s per character, so Stop arrives before the speech ends and
        // must cut it short.
        Do("click Stop");
        Assert.True(WaitFor("OpenJTalk: stopped tohoku-f01-happy"));
    }
}
