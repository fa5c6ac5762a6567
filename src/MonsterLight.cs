using UnityEngine;

public class MonsterLight : MonoBehaviour
{
}
