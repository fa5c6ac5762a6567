using UnityEngine;

public class RegenTrigger : MonoBehaviour
{
}
