using UnityEngine;

public class InGameToolTipPanel : MonoBehaviour
{
}
