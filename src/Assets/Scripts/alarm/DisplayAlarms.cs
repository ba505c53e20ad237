using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DisplayAlarms : MonoBehaviour
{
    public GameObject alarmItemPrefab;
    public Transform alarmListParent;

    // Start is called before the first frame update
    void Start()
    {
        UpdateAlarmList();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateAlarmList()
    {
        // Clears earlier rows so repeated calls don't stack duplicates. Destroy takes effect at
        // the end of the frame.
        foreach (Transform child in alarmListParent)
        {
            Destroy(child.gameObject);
        }

        string currentSceneName = SceneManager.GetActiveScene().name;

        // 통해서 어떤 씬에서 호출되었는지 확인하고, 해당 씬에 따라 다른 알람 목록을 가져옴
        List<AlarmData> alarmsToDisplay = new List<AlarmData>();
        // Scene names must match exactly. In any other scene the list stays empty and no rows are
        // shown.
        if (currentSceneName == "Morning")
        {
            // Needs AlarmFunction.Instance in these scenes. This is the manager's own list, not a
            // copy.
            alarmsToDisplay = AlarmFunction.Instance.wakeUpAlarms;
        }
        else if (currentSceneName == "Sleeping")
        {
            alarmsToDisplay = AlarmFunction.Instance.sleepAlarms;
        }

        // 알람 목록 표시
        foreach (AlarmData alarm in alarmsToDisplay)
        {
            GameObject listItem = Instantiate(alarmItemPrefab, alarmListParent);
            listItem.GetComponentInChildren<Text>().text = alarm.alarmTime.ToString("HH:mm");

            // AlarmData에 대한 ON/OFF 상태 변경 리스너 추가
            Toggle toggle = listItem.GetComponentInChildren<Toggle>();
            // Set before AddListener, so this initial value doesn't fire the listener.
            toggle.isOn = alarm.isEnabled; // 초기 상태 설정
            // The lambda captures this alarm, so toggling writes straight into the shared
            // AlarmData.
            toggle.onValueChanged.AddListener((value) =>
            {
                alarm.isEnabled = value;
            });
        }
    }
}
