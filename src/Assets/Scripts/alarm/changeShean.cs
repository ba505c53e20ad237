/*
 * Button handlers that each load one scene by name; the names must match scenes in the build.
 * AlarmFunction chooses its wake-up or sleep list by checking for "Alarm" and "SleepingAlarm".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class changeShean : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Opning_button()
    {
        SceneManager.LoadScene("Opning");
        

    }

    public void Morning_button()
    {
        SceneManager.LoadScene("Morning");
    }

    public void Sleep_button()
    {
        SceneManager.LoadScene("Sleeping");
    }

    public void setting_button()
    {
        SceneManager.LoadScene("Setting");
    }

    public void Alarm_button() 
    { 
        SceneManager.LoadScene("Alarm");
    }

    public void SleepingAlarm_button()
    {
        SceneManager.LoadScene("SleepingAlarm");
    }
}
