using UnityEngine;

/// <summary>
/// Shows and hides whole popup trees. Sits on "_ScreenAndPopupManager" beside the PopupManager.
/// </summary>
public class ShowPopupsBehavior : MonoBehaviour
{
    /// <summary>
    /// Sets root active or inactive, and the tree under it with it. Each object under the root
    /// keeps its own state, so one that is off (an alert not earned) stays off when the tree shows.
    /// </summary>
    public void mySetActiveRecursively(GameObject root, bool active)
    {
        root.SetActive(active);
    }
}
