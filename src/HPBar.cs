using UnityEngine;

public class HPBar : MonoBehaviour
{
}
