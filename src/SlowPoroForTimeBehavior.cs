/*
 * Declares a component with no fields or members.
 */
using UnityEngine;

public class SlowPoroForTimeBehavior : MonoBehaviour
{
}
