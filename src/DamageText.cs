using UnityEngine;

public class DamageText : MonoBehaviour
{
}
