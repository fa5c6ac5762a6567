using UnityEngine;

public class PVECamera : BaseCamera
{
}
