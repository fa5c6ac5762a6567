using UnityEngine;

public class AttachInfo
{
}
