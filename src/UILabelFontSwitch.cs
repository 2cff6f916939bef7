using UnityEngine;

/// <summary>
/// Keeps the font of the label beside it right for the language: the Chinese font while the
/// language is Chinese, the default font otherwise. Checked when the label appears and whenever
/// the language changes (SelectLanguageButtonBehavior).
/// </summary>
public class UILabelFontSwitch : MonoBehaviour
{
    public UIFont defaultFont;
    public UIFont chineseFont;

    private UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        DoLocalizationCheck();
    }

    public void DoLocalizationCheck()
    {
        label.bitmapFont = OptionsManager.IsLanguageChinese ? chineseFont : defaultFont;
    }
}
