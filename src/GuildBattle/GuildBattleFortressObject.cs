using UnityEngine;

namespace GuildBattle
{
	/// <summary>One fortress on the guild battle map: its button, its life bar and the effect of its fall.</summary>
	[System.Serializable]
	public class GuildBattleFortressObject
	{
		public UIButton button;
		public UISlider slider;
		public ParticleSystem effect;
	}
}
