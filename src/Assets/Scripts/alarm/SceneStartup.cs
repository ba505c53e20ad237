/*
 * Passes this scene's alarm widgets to the persistent AlarmFunction at start. Its SetUIElements
 * re-runs Init so that listeners attach to these new objects, and a message is logged instead if
 * the singleton is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneStartup : MonoBehaviour
{
    public Text alarmText;
    public InputField hourInput;
    public InputField minuteInput;
    public Button setBtn;
    public Dropdown playlistDropdown;

    void Start()
    {
        if (AlarmFunction.Instance != null)
        {
            Debug.Log("AlarmFunction.Instance found");
            AlarmFunction.Instance.SetUIElements(alarmText, hourInput, minuteInput, setBtn, playlistDropdown);
        }

        if (AlarmFunction.Instance == null)
        {
            Debug.Log("AlarmFunction.Instance not found");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
