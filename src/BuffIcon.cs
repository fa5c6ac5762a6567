using UnityEngine;

public class BuffIcon : MonoBehaviour
{
}
