/*
 * Holds one integer pirate ID on an object; nothing in this class sets or reads it.
 */
using UnityEngine;

public class PirateGoldIDBehavior : MonoBehaviour
{
    public int pirateID;    
}
