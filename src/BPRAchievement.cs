/*
 * Models one achievement: its title, type, secret flag and completion state, with save, load and
 * delete of those four values through SaveDataManager under keys built from "Achievement" plus the
 * raw title. Subclasses attach event handlers in initialize, detach them in removeEventListeners,
 * and extend the progress, text and save members; the base class itself only reports 0 or 100
 * progress. Callers are expected to call initialize after construction or loading, and cleanup or
 * resetSelf to detach. The same raw title drives the localized display title, the platform ID
 * lookup and the icon sprite name.
 */
using System;
using UnityEngine;
public class BPRAchievement : IEventListener
{
    /// <summary>
    /// Shared by every instance and subclass; each constructor takes its current value as ID and
    /// then increments it, so IDs follow construction order starting at 0.
    /// </summary>
    protected static int achievementCount;

    /// <summary>
    /// Raw, unlocalized title; it is also the suffix of every save key, so changing it moves the
    /// achievement to different saved data.
    /// </summary>
    protected string _title;
    protected Enums.AchievementType _type;
    private bool _isSecret;
    protected bool _completed;

    protected string _text;

    /// <summary>
    /// Set by subclasses once they attach listeners; cleanup only detaches when this is true.
    /// </summary>
    protected bool initialized;

    protected int ID;

    public bool newlyComplete;

    /// <summary>
    /// Subclasses set this when an event changes progress without completing the achievement.
    /// </summary>
    public bool updatedThisGame;
    public BPRAchievement(Enums.AchievementType l_type, string l_title, bool l_isSecret = false)
    {
        type = l_type;
        title = l_title;
        isSecret = l_isSecret;

        completed = false;

        ID = achievementCount;
        achievementCount += 1;

        newlyComplete = false;

        updatedThisGame = false;
    }

    #region IEventListener implementation

    /// <summary>
    /// Reports every event as handled without acting on it; subclasses such as BumpRowsAchievement
    /// register their own handler methods with EventManager.
    /// </summary>
    bool IEventListener.HandleEvent(IEvent evt)
    {
        return true;
    }

    #endregion

    #region Setters/getters (and getter-setters)
    public virtual string title
    {
        // The raw title is used directly as the localization key.
        get { return Localization.Get(_title); }
        protected set { _title = value; }
    }

    public string socialGamingID
    {
        get
        {

            // Example: raw title "Don't Stop (Now)" becomes "Dont.Stop.Now", with spaces turned
            // into dots and apostrophes and parentheses removed. If the constants table has no
            // such key, the transformed string itself is logged and returned.
            string tempTitle = _title.Replace(" ", ".").Replace("'", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty);

            //internal database lookup for ID;
            if (Constants.instance.GOOGLE_PLAY_ACHIEVEMENT_IDS.ContainsKey(tempTitle))
            {
                return Constants.instance.GOOGLE_PLAY_ACHIEVEMENT_IDS[tempTitle];
            }
            else
            {
                Debug.Log("attempted ID \" " + tempTitle + "\" not found");
                return tempTitle;
            }

        }
    }

    public Enums.AchievementType type
    {
        get { return _type; }
        protected set { _type = value; }
    }


    public bool isSecret
    {
        get { return _isSecret; }
        protected set { _isSecret = value; }
    }

    public bool completed
    {
        get { return _completed; }
        set { _completed = value; }
    }

    public virtual string text
    {
        get { return "Complete an achievement."; }
    }
    #endregion

    #region Cleanup and removing event listeners
    //so that it can be initialized later (instead of in the constructor)
    public virtual void initialize()
    {

    }

    /// <summary>
    /// Detaches only when initialized is set, so a second call, or a call before initialize, does
    /// nothing.
    /// </summary>
    public virtual void cleanup()
    {
        if (initialized)
        {
            removeEventListeners();
            initialized = false;
        }
    }

    protected virtual void removeEventListeners()
    {

    }

    #endregion

    /// <summary>
    /// Returns a percentage in the 0 to 100 range, not a fraction.
    /// </summary>
    public virtual float getProgress()
    {
        if (_completed)
        {
            return 100.0f;
        }
        else
        {
            return 0.0f;
        }
    }

    public virtual string getProgressString()
    {
        return string.Empty;
    }

    #region Save/load

    //pass in l_achievement to "overwrite" it (so that we don't create a bunch of garbage)
    public static BPRAchievement populateAchievement(BPRAchievement l_achievement = null)
    {
        // With no instance passed, a blank base achievement is built; otherwise the given instance
        // is reloaded in place from the keys of its current title and returned.
        if (l_achievement == null)
        {
            l_achievement = new BPRAchievement(Enums.AchievementType.None, string.Empty, false);
        }

        l_achievement.loadAchievement();

        return l_achievement;
    }

    protected virtual void loadAchievement()
    {
        // The key prefix is fixed before loading, so the title read back below does not change
        // which keys the other fields come from. Each getter receives the current value as its
        // default, so a missing key leaves that field unchanged.
        string baseString = "Achievement" + _title;

        type = SaveDataManager.instance.GetEnumType<Enums.AchievementType>(baseString + "Type", type, false);
        title = SaveDataManager.instance.GetString(baseString + "Title", _title, false);
        completed = SaveDataManager.instance.GetBool(baseString + "Completed", completed, false);
        isSecret = SaveDataManager.instance.GetBool(baseString + "IsSecret", isSecret, false);

    }

    public virtual void saveSelf()
    {
        // Writes the same four keys that loadAchievement reads, so the two must stay in step.
        string baseString = "Achievement" + _title;

        SaveDataManager.instance.SetEnumType<Enums.AchievementType>(baseString + "Type", type, false, false);
        SaveDataManager.instance.SetString(baseString + "Title", _title, false, false);
        SaveDataManager.instance.SetBool(baseString + "Completed", completed, false, false);
        SaveDataManager.instance.SetBool(baseString + "IsSecret", isSecret, false, false);
    }

    public virtual void deleteSelf()
    {
        string baseString = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(baseString + "Type");
        SaveDataManager.instance.DeleteKey(baseString + "Title");
        SaveDataManager.instance.DeleteKey(baseString + "Completed");
        SaveDataManager.instance.DeleteKey(baseString + "IsSecret");
    }

    #endregion

    /// <summary>
    /// Unlike cleanup, detaches listeners whether or not initialized is set, and clears completion
    /// so the achievement can be earned again after a fresh initialize.
    /// </summary>
    public virtual void resetSelf()
    {
        completed = false;
        initialized = false;
        removeEventListeners();
    }

    public virtual string iconName(bool unlocked)
    {
        // Example: unlocked "Don't Stop (Now)" gives "achievement_dont_stop_now", while any locked
        // achievement gives "achievement_locked".
        return string.Format("achievement_{0}", (!unlocked ? "locked" : _title.Replace(" ", "_").Replace("'", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).ToLower()));
    }
}
