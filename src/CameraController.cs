using UnityEngine;

public class CameraController : MonoBehaviour
{
}
