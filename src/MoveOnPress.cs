using UnityEngine;

/// <summary>
/// The press-to-move input of the mobile control scheme. ControlsManager keeps a slot for it but
/// drives the press areas through PressingHemisphereClickScript.
/// </summary>
public class MoveOnPress : MonoBehaviour
{
}
