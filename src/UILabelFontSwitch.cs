using UnityEngine;

/// <summary>
/// Keeps the label beside it in step with the language: it shows the text of its key in the
/// current language, checked when the label appears and whenever the language changes
/// (SelectLanguageButtonBehavior). The label keeps its own font.
/// </summary>
public class UILabelFontSwitch : MonoBehaviour
{
    public string key;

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
        label.text = Localization.Get(key);
    }
}
