using UnityEngine;

public partial class MainQuestMissionClearPopup : MonoBehaviour
{
}
