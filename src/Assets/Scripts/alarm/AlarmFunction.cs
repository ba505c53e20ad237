/*
 * Keeps one alarm controller alive across scenes and keeps two alarm lists, wake-up and sleep. The
 * list that is used depends on the name of the last loaded scene. Scene scripts pass in their
 * input fields, button and dropdown through SetUIElements, and that re-runs Init to wire the
 * listeners. Pressing set parses the entered hour and minute and stores a one-shot alarm with the
 * chosen playlist. It then starts CheckTime, which polls the clock and, for each due alarm,
 * vibrates or plays a random clip, flashing an image if the flash setting is on. The vibration and
 * flash flags start from PlayerPrefs and are later pushed in by SettingsManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One alarm entry; isEnabled is cleared after the alarm fires once and can be toggled from the
/// alarm list UI.
/// </summary>
[System.Serializable]
public class AlarmData
{
    public DateTime alarmTime;
    public bool isEnabled;
    public List<AudioClip> alarmPlaylist; // 各アラームの再生リストを保持


    public AlarmData(DateTime time, bool enabled, List<AudioClip> playlist)
    {
        alarmTime = time;
        isEnabled = enabled;
        alarmPlaylist = playlist;
    }
}

public class AlarmFunction : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; every later copy of this component destroys its own GameObject.
    /// </summary>
    public static AlarmFunction Instance;

    [Header("プレイリストの設定")]
    [SerializeField]
    public List<AudioClip> 緊急事態;
    [SerializeField]
    public List<AudioClip> シンプル;
    [SerializeField]
    public List<AudioClip> 優雅;

    private List<AudioClip> selectedPlaylist; // 現在選択されている再生リストを格納するプロパティ

    [Header("ドロップダウンメニュー")]
    [SerializeField]
    public Dropdown playlistDropdown; // ドロップダウンメニューのUI要素を追加

    /// <summary>
    /// New alarms are inserted at index 0, so both lists run newest first.
    /// </summary>
    public List<AlarmData> wakeUpAlarms = new List<AlarmData>();
    public List<AlarmData> sleepAlarms = new List<AlarmData>();

    [Header("セット時間表示用のTextを設定")]
    [SerializeField]
    public Text alarmText;

    [Header("ユーザー入力用のInputFieldを設定")]
    [SerializeField]
    public InputField hourinputField;
    [SerializeField]
    public InputField minuteinputField;

    [Header("アラームをセットするボタンを設定")]
    [SerializeField]
    public Button setButton;

    [Header("アラームの音源を設定")]
    [SerializeField]
    public AudioClip alarmSound;

    [Header("アラームの再生対象を設定")]
    [SerializeField]
    public AudioSource audioSource;

    public DateTime alarmtime;

    public List<AlarmData> alarms = new List<AlarmData>();

    [Header("時刻確認間隔（値が小さいと高負荷）")]
    [SerializeField,Range(0.01f,1f)]
    public float checkInterval =0.5f;

    public int hour;
    public int minute;
    public string convertString;

    public bool isVibrationEnabled;

    private string previousSceneName = ""; // 直前のシーン名を格納する変数

    public bool isFlashType;
    public Image Fimage;


    /// <summary>
    /// Must run after the UI fields are assigned; it runs from Start and again from SetUIElements
    /// whenever a scene hands over new widgets.
    /// </summary>
    public void Init()
    {
        hourinputField.onValueChanged.AddListener(ChangeHourText);
        minuteinputField.onValueChanged.AddListener(ChangeMinuteText);
        setButton.onClick.AddListener(SetAlarmOnClick);
        UpdateDropdownOptions();

        // This default clip is replaced by a playlist clip whenever an alarm actually plays.
        audioSource.clip = alarmSound;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded; // シーン読み込み時にイベントを購読
        }
        else
        {
            Destroy(gameObject);
        }
        // Reads the same PlayerPrefs keys that SettingsManager writes, defaulting to off when a
        // key is absent.
        isVibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 0) == 1;
        isFlashType = PlayerPrefs.GetInt("FlashType", 0) == 1;
    }

    /// <summary>
    /// Maps the dropdown index to a playlist; the order must match the labels added in
    /// UpdateDropdownOptions.
    /// </summary>
    private List<AudioClip> GetSelectedPlaylist()
    {
        int selectedIndex = playlistDropdown.value; // ドロップダウンの選択値を取得

        switch (selectedIndex)
        {
            case 0:
                return 緊急事態;
            case 1:
                return シンプル;
            case 2:
                return 優雅;
            // Any other index gives an empty list, and an empty list makes the alarm silent when
            // it fires.
            default:
                return new List<AudioClip>();
        }
    }


    /// <summary>
    /// Updates only the in-memory flag; SettingsManager saves to PlayerPrefs before calling this.
    /// </summary>
    public void SetVibrationEnabled(bool isEnabled)
    {
        Debug.Log("Vibration setting changed to: " + isEnabled);
        isVibrationEnabled = isEnabled;
        Debug.Log("VibrationEnabled set to: " + isVibrationEnabled.ToString());

    }

    public void SetFlash(bool isFlash)
    {
        Debug.Log("Flash setting changed to: " + isFlash);
        isFlashType = isFlash;
        Debug.Log("Flash set to: " + isFlash);
    }


    /// <summary>
    /// Despite the field name, this stores the name of the scene that has just loaded, which is the
    /// current scene.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // シーン読み込み時に直前のシーン名を更新
        previousSceneName = scene.name;
        Debug.Log(previousSceneName);
    }

    // UI要素を設定するメソッド
    public void SetUIElements(Text alarmText, InputField hourInput, InputField minuteInput, Button setBtn, Dropdown playlistDropdown)
    {
        this.alarmText = alarmText;
        hourinputField = hourInput;
        minuteinputField = minuteInput;
        setButton = setBtn;
        this.playlistDropdown = playlistDropdown;


        // 新しいUI要素を設定したら、再度初期化を行う
        Init();
    }

    /// <summary>
    /// The image starts hidden and only shows while Flash is running.
    /// </summary>
    public void SetUIElement(Image Fimage)
    {
        this.Fimage = Fimage;
        this.Fimage.gameObject.SetActive(false);
    }


    // 点滅処理のコルーチン
    public IEnumerator Flash()
    {
        // 50 toggles at 0.1 s each give about five seconds of blinking, and the image is always
        // left hidden at the end.
        for (int i = 0; i < 50; i++)
        {
            Fimage.gameObject.SetActive(!Fimage.gameObject.activeSelf);
            yield return new WaitForSeconds(0.1f);
        }
        Fimage.gameObject.SetActive(false);
    }


    // アラームを追加するメソッド
    public void AddAlarm(DateTime time, bool enabled, List<AudioClip> playlist)
    {
        // Only the Alarm and SleepingAlarm scenes store an alarm; from any other scene the alarm
        // is dropped.
        if (previousSceneName == "Alarm") // 直前のシーンの名前を判断条件にする
        {
            wakeUpAlarms.Insert(0, new AlarmData(time, enabled, playlist));
        }
        else if (previousSceneName == "SleepingAlarm") // 別のボタンからの遷移を判別するための処理
        {
            sleepAlarms.Insert(0, new AlarmData(time, enabled, playlist));
        }
    }

    public List<AlarmData> GetAlarms()
    {
        // Any scene other than "Alarm" returns the sleep list, so the duplicate check in
        // SetAlarmOnClick can look at a different list than AddAlarm writes to.
        if (previousSceneName == "Alarm")
        {
            return wakeUpAlarms;
        }
        else
        {
            return sleepAlarms;
        }
    }



    public DateTime GetAlarmTime()
    {
        // Before any alarm is set, this is default(DateTime), which is DateTime.MinValue.
        return alarmtime; // 유지된 시간 전달
    }

    /// <summary>
    /// Fimage must already be assigned here, because the flash image is hidden before the listeners
    /// are wired.
    /// </summary>
    void Start()
    {
        Fimage.gameObject.SetActive(false);
        Init();
    }

    public void SetAlarmOnClick()
    {
        // For example, hour 7 and minute 5 give "7:5:00", which DateTime.Parse reads as today at
        // 07:05:00.
        convertString = hour.ToString() + ":" + minute.ToString() + ":00";
        alarmtime = System.DateTime.Parse(convertString);
        // The one-minute grace keeps an alarm set for the current minute on today; if it is 08:00
        // now, 07:05 falls before 07:59 and moves to tomorrow at 07:05.
        if (alarmtime < DateTime.Now.AddMinutes(-1)) // 過ぎた時刻は翌日に鳴らす
        {
            alarmtime = alarmtime.AddDays(1);
        }

        List<AudioClip> selectedPlaylist = GetSelectedPlaylist();

        // 同じ時刻のアラームが存在しない場合のみ、新しいアラームを追加する
        if (!GetAlarms().Any(a => a.alarmTime == alarmtime))
        {

            // アラームをリストに追加
            AddAlarm(alarmtime, true, selectedPlaylist);
        }

        
        alarmText.text = convertString;
        // Each press starts one more CheckTime loop by name.
        StartCoroutine("CheckTime"); // コルーチンを呼び出す
    }

    /// <summary>
    /// Never ends by itself; each pass scans both lists and fires any enabled alarm whose time is
    /// in range.
    /// </summary>
    IEnumerator CheckTime()
    {
        while (true) // 無限ループ
        {
            yield return new WaitForSeconds(checkInterval); // 0.5秒待機

            DateTime currentTime = DateTime.Now;

            // リストに保存されたアラームをチェック
            foreach (AlarmData alarm in wakeUpAlarms)
            {
                if (alarm.isEnabled && IsTimeInRange(currentTime, alarm.alarmTime))
                {
                    // With vibration on, the device vibrates instead of playing sound; flashing is
                    // independent of that choice.
                    if (isVibrationEnabled == true)
                    {
                        // 振動アラームがONの場合、点滅処理を開始
                        if (isFlashType == true)
                        {
                            StartCoroutine(Flash());
                        }
                        Vibrate();
                    }
                    else
                    {
                        if (isFlashType == true)
                        {
                            StartCoroutine(Flash());
                        }

                        PlayRandomSoundFromPlaylist(alarm.alarmPlaylist);
                    }


                    // Clearing the flag stops later polls inside the same one-minute window from
                    // firing the alarm again.
                    alarm.isEnabled = false; // アラームを一度だけ鳴らす
                }
            }
            foreach (AlarmData alarm in sleepAlarms)
            {
                if (alarm.isEnabled && IsTimeInRange(currentTime, alarm.alarmTime))
                {
                    if (isVibrationEnabled == true)
                    {
                        // 振動アラームがONの場合、点滅処理を開始
                        if (isFlashType == true)
                        {
                            StartCoroutine(Flash());
                        }
                        Vibrate();
                    }
                    else
                    {
                        if (isFlashType == true)
                        {
                            StartCoroutine(Flash());
                        }

                        PlayRandomSoundFromPlaylist(alarm.alarmPlaylist);
                    }

                    alarm.isEnabled = false; // アラームを一度だけ鳴らす
                }
            }

        }
    }

    void Vibrate()
    {
        Handheld.Vibrate();
    }

    // 指定された時間から1分後までの範囲内かをチェックするメソッド
    bool IsTimeInRange(DateTime currentTime, DateTime alarmTime)
    {
        // The window is zero to one minute after the alarm time; at alarm 07:05:00, a check at
        // 07:05:30 gives 0.5 (fires) and one at 07:06:01 gives about 1.02 (does not).
        TimeSpan timeDifference = currentTime.Subtract(alarmTime);
        return timeDifference.TotalMinutes >= 0 && timeDifference.TotalMinutes <= 1;
    }

    public void ChangeHourText(string text)
    {
        // int.Parse throws on empty or non-numeric text, such as a cleared field, and hour then
        // keeps its previous value.
        hour = int.Parse(text);
    }
    public void ChangeMinuteText(string text)
    {
        minute = int.Parse(text);
    }

    private void PlaylistDropdownIndexChanged(Dropdown dropdown)
    {
        selectedPlaylist = GetSelectedPlaylist();
    }

    private void PlayRandomSoundFromPlaylist(List<AudioClip> playlist)
    {
        // A null or empty playlist plays nothing; the integer Random.Range excludes its upper
        // bound, so the index always stays valid.
        if (playlist != null && playlist.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, playlist.Count);
            audioSource.clip = playlist[randomIndex];
            audioSource.Play();
        }
    }

    private void UpdateDropdownOptions()
    {
        playlistDropdown.ClearOptions(); // 現在のオプションをクリア
        // These three labels are at indices 0 to 2, in the same order as the switch in
        // GetSelectedPlaylist.
        playlistDropdown.AddOptions(new List<string>() { "緊急事態", "シンプル", "優雅" });

    }
}
