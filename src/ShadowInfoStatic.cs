using System;
using UnityEngine;

[Serializable]
public class ShadowInfoStatic : BaseBuffInfoStatic
{
}
