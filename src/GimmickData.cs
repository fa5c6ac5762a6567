using System;
using System.Collections.Generic;

/// <summary>The gimmicks of one survival round (text/data/survivorGimmickData.txt).</summary>
[Serializable]
public class GimmickData
{
	public int round;
	public List<GimmickRegenData> regenList = new List<GimmickRegenData>();
}
