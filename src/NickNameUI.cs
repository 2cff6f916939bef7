/*
 * Manages a nickname input. Start fills it with a random name, and every change strips spaces and
 * trims the name to a length limit. The dice button replaces it with a new random name. The OK
 * button sends a non-empty name, with the stored description, through an update call.
 */
using ProtoBuf;
using System;
using System.Security.Cryptography;
using UnityEngine;

public class NickNameUI : MonoBehaviour
{
    public enum NickOpenNextType
    {
        None,
        Leader,
        UserInfo
    }
    public static NickOpenNextType openNextType = NickOpenNextType.None;
    public UIImageButton okButton;
    public UIImageButton cancelButton;
    Transform mTransform;
    UIInput input;
    public UIButton diceButton;
    void Start()
    {
        input.value = UserData.getRandomName();
    }
    void Update()
    {
    }

    void onEnable()
    {
        PopulateFields();
    }

    void onDisable()
    {

    }
    // Use this for initialization
    void Awake()
    {
        // Both buttons share clickHandler, which tells them apart by the clicked object.
        UIEventListener.Get(okButton.gameObject).onClick += clickHandler;
        UIEventListener.Get(diceButton.gameObject).onClick += clickHandler;
        // Start writes to input, so it is fetched here in Awake, which runs first.
        input = GetComponent<UIInput>();
        EventDelegate.Add(input.onChange, DealName);
    }

    void OnLevelWasLoaded(int index)
    {
    }

    void PopulateFields()
    {
    }

    public void DealName()
    {
        string tmp = input.value;
        tmp = tmp.Replace(" ", string.Empty);
        // Characters above code 255 count as two, so trailing characters are dropped until the
        // weighted length is at most 12. For example, seven such characters weigh 14, so one is
        // removed, leaving 12.
        while (getStringLength(tmp) > 12)
        {
            tmp = tmp.Substring(0, tmp.Length - 1);
        }
        input.value = tmp;
    }

    int getStringLength(string str)
    {
        int len = 0;
        foreach (char ch in str)
        {
            if (ch > 255)
            {
                len += 2;
            }
            else
            {
                len += 1;
            }
        }
        return len;
    }
    void clickHandler(GameObject o)
    {
        if (o == okButton.gameObject)
        {
            string name = input.value;
            Debug.Log("ok click:" + name);
            if ((!String.IsNullOrEmpty(name)))
            {
                ProtoParse.rpcUpdate(name, UserData.description);
            } 
        }
        else if (o == diceButton.gameObject)
        {
            input.value = UserData.getRandomName();
        }
    }
}
