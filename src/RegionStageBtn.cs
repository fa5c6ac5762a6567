using UnityEngine;

public class RegionStageBtn : MonoBehaviour
{
}
