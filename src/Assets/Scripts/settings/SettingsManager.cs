/*
 * Keeps one settings object across scenes and holds the alarm volume, vibration, flash, speech and
 * voice choices. On first Awake it loads the values from PlayerPrefs and replays them through its
 * setters. Those setters save to PlayerPrefs and forward vibration and flash to AlarmFunction when
 * that singleton exists. Each settings scene passes in its widgets through SetUIElements, which
 * re-runs Init to attach listeners, including an end-of-drag hook that plays a test sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;
    public AudioSource alarmAudioSource;

    //ボイス切り替え
    public static string VoiceType="mei_happy";
    public Slider volumeSlider;
    public AudioClip testSoundClip; // Assign this in the Inspector
    /// <summary>
    /// PlayerPrefs keys; AlarmFunction and SceneStartup1 read these same strings directly, so a
    /// rename must be made in all three places.
    /// </summary>
    private const string VibrationEnabledKey = "VibrationEnabled";
    private const string VoiceTypeKey = "VoiceType";
    private const string SpeekTypeKey = "SpeekType";
    private const string FlashTypeKey = "FlashType";
    public bool isVibrationEnabled;

    public bool isSpeekType;

    public bool isFlashType;

    // UI要素を見つける
    public Toggle vibrationToggle;

    public Toggle VoiceToggle;

    public Toggle SpeekTogle;

    public Toggle Flashtogle;


    /// <summary>
    /// Needs all five widget fields assigned, or the listener calls fail.
    /// </summary>
    public void Init()
    {
        // Sliderのイベントトリガーを設定
        volumeSlider.onValueChanged.AddListener(OnVolumeChanged);
        vibrationToggle.onValueChanged.AddListener(SetVibrationEnabled);
        VoiceToggle.onValueChanged.AddListener(SetVoiceType);
        SpeekTogle.onValueChanged.AddListener(SetSpeek);
        Flashtogle.onValueChanged.AddListener(SetFlash);

        // Reuses an existing EventTrigger on the slider so that repeated Init calls share one
        // component.
        EventTrigger trigger = volumeSlider.gameObject.GetComponent<EventTrigger>() ?? volumeSlider.gameObject.AddComponent<EventTrigger>();
        bool eventExists = false;
        foreach (EventTrigger.Entry entry in trigger.triggers)
        {
            if (entry.eventID == EventTriggerType.EndDrag)
            {
                eventExists = true;
                break;
            }
        }

        // Adds EndDrag only when no such entry exists, so the test sound is not queued more than
        // once per release.
        if (!eventExists)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.EndDrag;
            entry.callback.AddListener((data) => { OnSliderEndDrag(data); });
            trigger.triggers.Add(entry);
        }
    }

    /// <summary>
    /// Only the first instance loads the preferences; the setter calls save them again and, if
    /// AlarmFunction already exists, copy vibration and flash into it.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            isVibrationEnabled = PlayerPrefs.GetInt(VibrationEnabledKey, 0) == 1;
            isSpeekType = PlayerPrefs.GetInt(SpeekTypeKey, 0) == 1;
            isFlashType = PlayerPrefs.GetInt(FlashTypeKey, 0) == 1;

            SetVibrationEnabled(isVibrationEnabled);
            SetSpeek(isSpeekType);
            SetFlash(isFlashType);

            VoiceType = PlayerPrefs.GetString(VoiceTypeKey, "mei_happy");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Relies on the widget fields assigned in the Inspector; the slider starts at the audio
    /// source's current volume.
    /// </summary>
    void Start()
    {
        Init();
        volumeSlider.value = alarmAudioSource.volume;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// true selects "mei_happy" and false selects "takumi_happy"; the static VoiceType is what
    /// nowtime reads as the speaking voice.
    /// </summary>
    public void SetVoiceType(bool isFemaleVoice)
    {
        VoiceType = isFemaleVoice ? "mei_happy" : "takumi_happy";
        PlayerPrefs.SetString(VoiceTypeKey, VoiceType);
        PlayerPrefs.Save();
    }

    // UI要素を設定するメソッド
    public void SetUIElements(Slider volumeSlider, Toggle vibrationToggle, Toggle VoiceToggle, Toggle SpeekTogle, Toggle Flashtogle)
    {
        // The slider value is set before Init adds the listener, so this sync does not go through
        // OnVolumeChanged.
        this.volumeSlider = volumeSlider;
        this.volumeSlider.value = alarmAudioSource.volume;

        this.vibrationToggle = vibrationToggle;

        this.VoiceToggle = VoiceToggle;

        this.SpeekTogle = SpeekTogle;

        this.Flashtogle = Flashtogle;
        // 新しいUI要素を設定したら、再度初期化を行う
        Init();
    }

    public void OnVolumeChanged(float volume)
    {
        // The argument is replaced by the slider's value, so the result follows whatever slider is
        // currently assigned.
        volume = volumeSlider.value;
        Debug.Log("Volume changed to: " + volume);
        alarmAudioSource.volume = volume; // Apply the new volume level
    }

    /// <summary>
    /// The test sound plays on release rather than on every value change.
    /// </summary>
    public void OnSliderEndDrag(BaseEventData eventData)
    {
        PlayTestSound();
    }

    public void PlayTestSound()
    {
        // Plays the test sound at the current volume level
        if (testSoundClip != null)
        {
            // Does nothing when no test clip is assigned.
            alarmAudioSource.PlayOneShot(testSoundClip, alarmAudioSource.volume);
        }
    }

    /// <summary>
    /// Also serves as the vibration toggle listener; it saves the choice and pushes it to a live
    /// AlarmFunction.
    /// </summary>
    private void SetVibrationEnabled(bool isEnabled)
    {
        isVibrationEnabled = isEnabled;
        Debug.Log("Vibration setting changed to: " + isEnabled);
        PlayerPrefs.SetInt(VibrationEnabledKey, isEnabled ? 1 : 0);
        PlayerPrefs.Save();

        // これによって保存されたデータは、シーン切り替え時にAlarmFunctionに渡される
        if (AlarmFunction.Instance != null)
        {
            // Without this call, AlarmFunction would keep its old flag until it read PlayerPrefs
            // again in Awake.
            AlarmFunction.Instance.SetVibrationEnabled(isEnabled);
        }
    }

    /// <summary>
    /// Same flow as SetVibrationEnabled, but for the flash flag under FlashTypeKey.
    /// </summary>
    private void SetFlash(bool isFlash)
    {
        isFlashType = isFlash;
        Debug.Log("Flash setting changed to: " + isFlash);
        PlayerPrefs.SetInt(FlashTypeKey, isFlash ? 1 : 0);
        PlayerPrefs.Save();

        // これによって保存されたデータは、シーン切り替え時にAlarmFunctionに渡される
        if (AlarmFunction.Instance != null)
        {
            AlarmFunction.Instance.SetFlash(isFlash);
        }
    }

    /// <summary>
    /// Saved only here and not forwarded; VoicePlayer.PlayVoice reads isSpeekType directly from
    /// this singleton.
    /// </summary>
    private void SetSpeek(bool isspeek)
    {
        isSpeekType = isspeek;
        Debug.Log("Vibration setting changed to: " + isspeek);
        PlayerPrefs.SetInt(SpeekTypeKey, isspeek ? 1 : 0);
        PlayerPrefs.Save();
    }
}
