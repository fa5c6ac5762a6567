using System;
using UnityEngine;

[Serializable]
public class LevelAnimationData
{
}
