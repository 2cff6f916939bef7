/*
 * Empty component with no members; attaching it has no effect at runtime.
 */
using UnityEngine;

public class ShowCurrentUpdateFunctionsScript : MonoBehaviour
{

}
