// The host: does Unity's part for the alarm clock. It makes each scene's objects in code, plays
// them frame by frame in real time, and takes typed lines in place of taps (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, steps the engine by real elapsed time and hands one typed line at a
/// time to Command, which acts on a control found by the label Show prints.
/// </summary>
public static class Program
{
    // ボタン名（開くシーン名）と changeShean のメソッド
    static readonly Dictionary<string, Action<changeShean>> open = new Dictionary<string, Action<changeShean>>
    {
        ["Opning"] = c => c.Opning_button(),
        ["Morning"] = c => c.Morning_button(),
        ["Sleeping"] = c => c.Sleep_button(),
        ["Setting"] = c => c.setting_button(),
        ["Alarm"] = c => c.Alarm_button(),
        ["SleepingAlarm"] = c => c.SleepingAlarm_button(),
    };

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Opning");
        var lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so it runs on its own thread and frames keep going while no
        // line is typed; as a background thread it does not keep the process alive after Main
        // returns.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        double last = 0, until = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each frame gets the real seconds since the previous one, and coroutines measure
            // their WaitForSeconds against these.
            Engine.Frame((float)(now - last));
            last = now;
            // A wait moves until ahead and holds back later lines while frames still run: wait 2
            // at now 5.0 gives until 7.0, so the next line is taken on the first frame at or after
            // 7.0.
            if (now >= until)
            {
                // At most one line is taken per frame, so Start, Update and coroutines get a frame
                // to react between two commands.
                if (lines.TryTake(out string line))
                {
                    if (line.Trim() == "quit") return;
                    try { until = now + Command(line); }
                    catch (Exception e) { Console.WriteLine(e.Message); }
                }
                else if (lines.IsCompleted) return;
            }
            Thread.Sleep(50);
        }
    }

    // 永続する Managers を作り、最初のシーンを読み込む
    public static void Start(string firstScene)
    {
        Engine.Reset();
        Engine.Scenes["Opning"] = Opning;
        // The two list scenes share one layout and differ only in which setting scene their button
        // opens; the two setting scenes likewise lead back to their own list.
        Engine.Scenes["Morning"] = () => AlarmList("Alarm");
        Engine.Scenes["Sleeping"] = () => AlarmList("SleepingAlarm");
        Engine.Scenes["Alarm"] = () => AlarmSetting("Morning");
        Engine.Scenes["SleepingAlarm"] = () => AlarmSetting("Sleeping");
        Engine.Scenes["Setting"] = Setting;
        Engine.Scenes["SampleScene"] = SampleScene;

        var managers = new GameObject("Managers");
        var source = managers.AddComponent<AudioSource>();
        var alarm = managers.AddComponent<AlarmFunction>();
        // Awake still reaches a disabled behaviour, but the engine sends Start and Update only to
        // enabled ones, so neither runs here until something sets enabled.
        alarm.enabled = false;
        alarm.audioSource = source;
        alarm.緊急事態 = Clips("緊急事態", 3);
        alarm.シンプル = Clips("シンプル", 2);
        alarm.優雅 = Clips("優雅", 2);
        alarm.alarmSound = new AudioClip { name = "alarmSound" };
        var settings = managers.AddComponent<SettingsManager>();
        settings.enabled = false;
        settings.alarmAudioSource = source;
        settings.testSoundClip = new AudioClip { name = "testSound" };
        managers.AddComponent<ThemeManager>();
        // LoadScene only records the name; Frame(0) then wakes the Managers' behaviours, destroys
        // non-persistent root objects, builds the scene, raises sceneLoaded and runs Start, so the
        // first scene is ready when Start returns.
        SceneManager.LoadScene(firstScene);
        Engine.Frame(0);
    }

    /// <summary>
    /// Numbers start at 1: Clips("x", 2) gives clips named x1 and x2.
    /// </summary>
    static List<AudioClip> Clips(string playlist, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = playlist + i }).ToList();

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        return gameObject;
    }

    /// <summary>
    /// Each component gets its own object, whose name is the label Command and Show use for it.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    // どのシーンにもあるもの：カメラ、背景、点滅用の画像、シーン切り替えのボタン
    static void Common(params string[] buttons)
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        Make("Background", tag: "ThemeBackground").AddComponent<Image>();
        Add<ImageStartup>("ImageStartup").Fimage = Make("Flash", tag: "ThemeNotBackground").AddComponent<Image>();
        var change = Add<changeShean>("changeShean");
        // Each button is named after the scene it opens, and each loop pass captures its own b.
        foreach (string b in buttons) Add<Button>(b).onClick.AddListener(() => open[b](change));
    }

    static void Opning()
    {
        Common("Morning", "Sleeping", "Setting");
        var clock = Add<nowtime>("nowtime");
        clock.Comment = Add<Text>("Comment");
        clock.ClockText = Add<Text>("ClockText");
        clock.Daytext = Add<Text>("Daytext");
        Add<VoicePlayer>("VoicePlayer");
    }

    static void AlarmList(string setScene)
    {
        Common(setScene, "Opning");
        var list = Add<DisplayAlarms>("DisplayAlarms");
        list.alarmListParent = Make("AlarmList").transform;
        // プレハブ：非アクティブな親の下にあるので表示も検索もされない
        var prefabs = Make("Prefabs");
        // The AlarmItem inside keeps activeSelf true, so its Instantiate copies are active once
        // placed under the active AlarmList.
        prefabs.SetActive(false);
        list.alarmItemPrefab = Make("AlarmItem", prefabs.transform);
        list.alarmItemPrefab.AddComponent<Text>();
        Add<Toggle>("Enabled", list.alarmItemPrefab.transform);
        Add<DisplayAlarmTime>("DisplayAlarmTime").alarmTimeText = Add<Text>("AlarmTime");
    }

    static void AlarmSetting(string listScene)
    {
        Common(listScene, "Opning");
        var startup = Add<SceneStartup>("SceneStartup");
        startup.alarmText = Add<Text>("AlarmText");
        startup.hourInput = Add<InputField>("Hour");
        startup.minuteInput = Add<InputField>("Minute");
        startup.setBtn = Add<Button>("Set");
        startup.playlistDropdown = Add<Dropdown>("Playlist");
    }

    static void Setting()
    {
        Common("Opning");
        var startup = Add<SceneStartup1>("SceneStartup1");
        startup.volumeSlider = Add<Slider>("Volume");
        startup.vibrationToggle = Add<Toggle>("Vibration");
        startup.VoiceToggle = Add<Toggle>("Voice");
        startup.SpeekToggle = Add<Toggle>("Speak");
        startup.FlashToggle = Add<Toggle>("Flash");
        Add<SettingsUI>("SettingsUI").themeToggle = Add<Toggle>("Theme");
    }

    static void SampleScene()
    {
        Common();
        var samples = Make("OpenJTalk");
        samples.AddComponent<Speak>();
        samples.AddComponent<SpeakRandomVoice>();
        samples.AddComponent<SpeakVoiceSelected>();
        samples.AddComponent<VoiceTypeInfo>();
        var stoppable = samples.AddComponent<Stoppable>();
        Add<Button>("Start").onClick.AddListener(stoppable.StartSpeaking);
        Add<Button>("Stop").onClick.AddListener(stoppable.Stop);
    }

    // 一行の入力を実行し、次の行まで待つ秒数を返す
    public static double Command(string line)
    {
        // Splitting into at most three parts keeps the spaces in the text after the control name:
        // type Hour 7 30 sets the text "7 30".
        string[] words = line.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "click": Find<Button>(words[1]).onClick.Invoke(); break;
            case "type": Find<InputField>(words[1]).text = words.Length > 2 ? words[2] : ""; break;
            case "toggle": Find<Toggle>(words[1]).isOn = words[2] == "on"; break;
            case "select": Find<Dropdown>(words[1]).value = int.Parse(words[2]); break;
            case "slide":
                var slider = Find<Slider>(words[1]);
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                // After the value change, the EndDrag entries on the slider's EventTrigger, if it
                // has one, run as when a drag is released.
                slider.gameObject.GetComponent<EventTrigger>()?.OnEndDrag(new BaseEventData());
                break;
            case "wait": return double.Parse(words[1], CultureInfo.InvariantCulture);
            case "show": Show(); break;
            default: Console.WriteLine("commands: click, type, toggle, select, slide, wait, show, quit"); break;
        }
        return 0;
    }

    // 表示中のコントロール（画像は隠れているものも）
    static List<Component> Controls() => UnityEngine.Object.FindObjectsOfType<Component>(true)
        .Where(c => (c.gameObject.activeInHierarchy || c is Image) && Describe(c) != null).ToList();

    /// <summary>
    /// A plain name gives the first shown control of type T with that name; name#n counts every
    /// shown control of that name in Controls order, whatever its type, so a wrong type or too
    /// large an n gives null and the error below.
    /// </summary>
    public static T Find<T>(string label) where T : Component
    {
        string[] parts = label.Split('#');
        var named = Controls().Where(c => c.gameObject.name == parts[0]);
        return (parts.Length > 1 ? named.ElementAtOrDefault(int.Parse(parts[1]) - 1) as T : named.OfType<T>().FirstOrDefault())
            ?? throw new ArgumentException($"no {typeof(T).Name} {label}");
    }

    /// <summary>
    /// A component of any other type gives null and so is left out of Controls.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => $"text \"{t.text}\" {t.color}",
        Image i => (i.gameObject.activeInHierarchy ? "image shown " : "image hidden ") + i.color,
        Toggle t => "toggle " + (t.isOn ? "on" : "off"),
        InputField f => $"field \"{f.text}\"",
        Dropdown d => $"dropdown [{string.Join(", ", d.options.Select(o => o.text))}] {d.value}",
        Slider s => "slider " + s.value.ToString(CultureInfo.InvariantCulture),
        Button => "button",
        _ => null,
    };

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, camera {Camera.main.backgroundColor}");
        List<Component> controls = Controls();
        for (int i = 0; i < controls.Count; i++)
        {
            string name = controls[i].gameObject.name;
            int same = controls.Count(c => c.gameObject.name == name);
            // Labels match Find's numbering: three controls named Enabled print as Enabled#1,
            // Enabled#2 and Enabled#3, and a name used once prints bare.
            string label = same > 1 ? name + "#" + (controls.Take(i).Count(c => c.gameObject.name == name) + 1) : name;
            Console.WriteLine(label + " " + Describe(controls[i]));
        }
    }
}
