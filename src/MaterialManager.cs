/*
 * Holds two inspector-assigned materials that other code reaches through the instance set by the
 * most recent Awake.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    private static MaterialManager mInstance = null;
    public static MaterialManager instance { get { return mInstance; } }

    public Material armorBits;
    public Material warMageArmorBits;

    void Awake()
    {
        mInstance = this;
    }
}
