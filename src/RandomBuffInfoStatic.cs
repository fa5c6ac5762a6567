using System;
using UnityEngine;

[Serializable]
public class RandomBuffInfoStatic : BaseBuffInfoStatic
{
}
