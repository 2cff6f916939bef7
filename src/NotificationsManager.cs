using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows notification cards (a completed achievement, an unlocked champion) one after another on
/// top of any screen. Sits on the "Notification Card Panel", whose "card" child holds the "icon"
/// sprite and the "text" label. It counts in real time, so cards also come and go while the game
/// is paused.
/// </summary>
public class NotificationsManager : MonoBehaviour
{
    public float timeToShowCard;

    private static NotificationsManager mInstance;
    public static NotificationsManager instance { get { return mInstance; } }

    private class Notification
    {
        public string iconSpriteName;
        public string text;
        public Enums.NotificationType type;
    }

    private Queue<Notification> notifications = new Queue<Notification>();
    private GameObject card;
    private UISprite icon;
    private UILabel text;
    private float hideTime;

    void Awake()
    {
        mInstance = this;
        card = transform.Find("card").gameObject;
        icon = card.transform.Find("icon").GetComponent<UISprite>();
        text = card.transform.Find("text").GetComponent<UILabel>();
        card.SetActive(false);
    }

    public void AddNewNotification(string iconSpriteName, string text, Enums.NotificationType type)
    {
        notifications.Enqueue(new Notification { iconSpriteName = iconSpriteName, text = text, type = type });
    }

    void Update()
    {
        if (card.activeSelf)
        {
            if (Time.realtimeSinceStartup >= hideTime)
            {
                card.SetActive(false);
            }
        }
        else if (notifications.Count > 0)
        {
            Notification next = notifications.Dequeue();
            icon.spriteName = next.iconSpriteName;
            text.text = next.text;
            card.SetActive(true);
            hideTime = Time.realtimeSinceStartup + timeToShowCard;

            BPRSoundManager.instance.PlaySound(next.type == Enums.NotificationType.Achievement ? Constants.instance.ACHIEVEMENT_COMPLETE_SOUND : Constants.instance.CHAMPION_UNLOCK_SOUND);
        }
    }
}
