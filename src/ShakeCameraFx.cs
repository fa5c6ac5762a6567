using UnityEngine;

public class ShakeCameraFx : MonoBehaviour
{
}
