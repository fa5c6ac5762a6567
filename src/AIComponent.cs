using UnityEngine;

public class AIComponent : MonoBehaviour
{
}
