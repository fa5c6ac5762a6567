using UnityEngine;

public class NewPvPCharacterCam : MonoBehaviour
{
}
