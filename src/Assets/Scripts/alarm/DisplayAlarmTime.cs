using System;
using UnityEngine;
using UnityEngine.UI;

public class DisplayAlarmTime : MonoBehaviour
{
    public Text alarmTimeText;

    // Start is called before the first frame update
    void Start()
    {
        // The text is set only once, in Start. It shows 24-hour HH:mm, e.g. 07:05, or a
        // placeholder when there is no AlarmFunction.
        if (AlarmFunction.Instance != null)
        {
            
            DateTime alarmTime = AlarmFunction.Instance.GetAlarmTime();
            alarmTimeText.text = alarmTime.ToString("HH:mm");
        }
        else
        {
            alarmTimeText.text = "No Alarm Set";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
