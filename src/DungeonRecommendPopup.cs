using UnityEngine;

public class DungeonRecommendPopup : MonoBehaviour
{
}
