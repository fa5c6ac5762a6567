using UnityEngine;

public class MonsterMaterial : MonoBehaviour
{
}
