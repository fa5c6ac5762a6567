using UnityEngine;

public class SandBoxManager : GlobalReferencingMonoBehaviour<SandBoxManager>
{
}
