using UnityEngine;

/// <summary>
/// Shows and hides whole popup trees. Sits on "_ScreenAndPopupManager" beside the PopupManager.
/// </summary>
public class ShowPopupsBehavior : MonoBehaviour
{
    /// <summary>
    /// Sets root and every object under it active or inactive. When showing, the children are set
    /// first and the root last, so the tree's OnEnable handlers run once, with the whole tree
    /// active; when hiding, the root goes first.
    /// </summary>
    public void mySetActiveRecursively(GameObject root, bool active)
    {
        if (!active)
        {
            root.SetActive(false);
        }

        Transform rootTransform = root.transform;
        for (int i = 0; i < rootTransform.childCount; i++)
        {
            mySetActiveRecursively(rootTransform.GetChild(i).gameObject, active);
        }

        if (active)
        {
            root.SetActive(true);
        }
    }
}
