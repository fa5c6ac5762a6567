using UnityEngine;

public class InGameBossInfoUI : MonoBehaviour
{
}
