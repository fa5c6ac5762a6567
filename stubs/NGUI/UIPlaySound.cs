// Replaces NGUI (the Unity UI library, no registry serves it): UIPlaySound, the settings of a
// sound played on a UI event. There is no audio output, so it plays nothing.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
}
