using UnityEngine;

public class StageDataManager
{
}
