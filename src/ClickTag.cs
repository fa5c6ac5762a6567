using UnityEngine;

public class ClickTag : MonoBehaviour
{
}
