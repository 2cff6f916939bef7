using UnityEngine;

public class TextManager : MonoBehaviour
{
    public TextAsset[] _localizationFiles;

    void Awake()
    {
        // Hooks the loader in Awake so it is registered before Localization asks for a language
        // asset.
        Localization.loadFunction += LoadLanguageFile;
    }


    /// <summary>
    ///     This is called right before the Localization loads in the asset.  If you want to
    ///		use custom asset bundles then its the place to do so.
    /// </summary>
    /// <param name="language">Language.</param>
    private byte[] LoadLanguageFile(string language)
    {
        Debug.Log(language);
        language = "Zh_CN";
        // Null slots are skipped; the first asset whose name matches wins, and null comes back
        // when none match.
        for (int i = 0; i < _localizationFiles.Length; i++)
        {
            if (_localizationFiles[i] != null)
            {
                Debug.Log(_localizationFiles[i].name);
                if (_localizationFiles[i].name == language)
                {
                    return _localizationFiles[i].bytes;
                }
            }
        }
        return null;
    }
}
