using UnityEngine;

/// <summary>
/// The camera of the guild battle field, which the player drags to look around the field. The field
/// generator is given it when the field is built.
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Interaction/UICustomDraggableCamera")]
public class UICustomDraggableCamera : MonoBehaviour
{
}
