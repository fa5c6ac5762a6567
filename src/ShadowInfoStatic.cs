using System;

/// <summary>The paramString settings of the Shadow2 and Shadow3 buffs; no caller reads a field of them.</summary>
[Serializable]
public class ShadowInfoStatic : BaseBuffInfoStatic
{
	public ShadowInfoStatic() { }

	public ShadowInfoStatic(BaseBuffInfoStatic source) { }
}
