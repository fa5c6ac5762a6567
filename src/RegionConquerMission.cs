using UnityEngine;

public class RegionConquerMission : MonoBehaviour
{
}
