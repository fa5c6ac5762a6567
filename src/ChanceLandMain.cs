using UnityEngine;

public partial class ChanceLandMain : MonoBehaviour
{
}
