// Replaces NGUI (the Unity UI library, no registry serves it): UIWidgetContainer, the common base
// of the interactive UI scripts.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
