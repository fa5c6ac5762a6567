using UnityEngine;

public class StageRevivalUIPanel : MonoBehaviour
{
}
