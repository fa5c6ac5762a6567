// Replaces NGUI (the Unity UI library, no registry serves it): UIKeyNavigation, keyboard/pad
// focus movement between widgets. Only its on/off switch is read by callers.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
}
