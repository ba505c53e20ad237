using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    public Toggle themeToggle;

    // Start is called before the first frame update
    void Start()
    {
        // isOn is set before subscribing, so the initial value doesn't call ToggleTheme or write
        // PlayerPrefs.
        themeToggle.isOn = ThemeManager.Instance.isDarkMode;
        themeToggle.onValueChanged.AddListener(ThemeManager.Instance.ToggleTheme);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
