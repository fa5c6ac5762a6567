using UnityEngine;

public class PropAttackManager : MonoBehaviour
{
}
