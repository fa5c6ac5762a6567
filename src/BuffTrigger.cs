using UnityEngine;

public class BuffTrigger : MonoBehaviour
{
}
