/*
 * Static read-only colours for dark mode (black background, white text) and white mode (white
 * background, black text).
 */
using UnityEngine;

public static class ThemeSettings
{
    // ダークモード時の背景色
    public static readonly Color DarkModeBackgroundColor = Color.black;

    // ダークモード時のテキスト色
    public static readonly Color DarkModeTextColor = Color.white;

    // ホワイトモード時の背景色
    public static readonly Color WhiteModeBackgroundColor = Color.white;

    // ホワイトモード時のテキスト色
    public static readonly Color WhiteModeTextColor = Color.black;
}
