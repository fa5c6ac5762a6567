using UnityEngine;

/// <summary>A tab page of the mission screen (the challenge tab).</summary>
public class MissionBaseTab : MonoBehaviour
{
}
