using UnityEngine;

public class BaseCamera : MonoBehaviour
{
}
