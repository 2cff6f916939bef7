using UnityEngine;

/// <summary>
/// The share popup: shows the text prepared for what is being shared (shareTxt, by
/// ShareSdkCall.EnumShareType) in its "text" label; its share button hands the screenshot to the
/// share service and its close button closes it.
/// </summary>
public class SharePopup : MonoBehaviour
{
    private static SharePopup mInstance;
    public static SharePopup instance { get { return mInstance; } }

    /// <summary>
    /// One text per ShareSdkCall.EnumShareType, filled in by whoever prepares a share.
    /// </summary>
    public static string[] shareTxt = new string[5];

    private UILabel text;
    private ShareSdkCall.EnumShareType shareType;

    void Awake()
    {
        mInstance = this;
        text = transform.Find("text").GetComponent<UILabel>();
    }

    public void setData(ShareSdkCall.EnumShareType type)
    {
        shareType = type;
        text.text = shareTxt[(int)type];
    }

    /// <summary>
    /// Wired to the share button's onClick.
    /// </summary>
    public void OnShareClick()
    {
        ShareSdkCall.shareToOther(shareType);
        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
    }

    /// <summary>
    /// Wired to the close button's onClick.
    /// </summary>
    public void OnCloseClick()
    {
        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
    }
}
