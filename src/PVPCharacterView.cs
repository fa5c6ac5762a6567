using UnityEngine;

public class PVPCharacterView : MonoBehaviour
{
}
