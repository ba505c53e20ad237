/*
 * Keeps a dark or light theme across scenes. The choice is loaded from PlayerPrefs key "Theme" in
 * Awake and re-applied each time a scene loads. ToggleTheme saves a new choice and applies it at
 * once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour
{
    public static ThemeManager Instance { get; private set; }
    public bool isDarkMode;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // Applying on each sceneLoaded is what colours objects in newly loaded scenes.
            SceneManager.sceneLoaded += OnSceneLoaded; // シーン読み込み時にイベントを購読
            isDarkMode = PlayerPrefs.GetInt("Theme", 0) == 1; // 保存されたテーマを読み込む
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // シーン読み込み時にテーマを再適用
        ApplyTheme(isDarkMode);
    }

    // テーマを適用するメソッド
    public void ApplyTheme(bool darkMode)
    {
        // Changes only objects found at this moment; FindObjectsOfType skips inactive objects, so
        // widgets shown later keep their old colours until the next apply.
        isDarkMode = darkMode;

        // カメラの背景色を設定
        Camera.main.backgroundColor = darkMode ? Color.black : Color.white;

        // テキストの色を変更
        foreach (Text text in FindObjectsOfType<Text>())
        {
            text.color = darkMode ? Color.white : Color.black;


            // Texts tagged ThemeBackground are set to black in both themes, which overrides the
            // colour set just above.
            if (text.CompareTag("ThemeBackground"))
            {
                text.color = darkMode ? Color.black : Color.black;
            }
        }


        // 画像の色を変更
        foreach (Image img in FindObjectsOfType<Image>())
        {
            // Images with neither tag keep their current colour.
            if (img.CompareTag("ThemeBackground"))
            {
                img.color = darkMode ? Color.black : Color.white;
            }

            if (img.CompareTag("ThemeNotBackground"))
            {
                img.color = darkMode ? Color.white : Color.black;
            }

        }
    }

    // テーマを切り替えるメソッド
    public void ToggleTheme(bool darkMode)
    {
        // テーマの設定を保存
        PlayerPrefs.SetInt("Theme", darkMode ? 1 : 0);
        PlayerPrefs.Save();

        // The save happens first, so the choice is stored even if applying it fails.
        ApplyTheme(darkMode);
    }
}
