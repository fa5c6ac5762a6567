/*
 * Bundles one side's widgets. As a [Serializable] plain class rather than a component, it is
 * stored inside the owning panel, wired in that panel's inspector, and has no behaviour of its
 * own.
 */
using UnityEngine;

namespace GuildBattle
{
	/// <summary>One guild's side of the guild battle map (GuildBattleFortressPanel): its widgets.</summary>
	[System.Serializable]
	public class GuildBattleFortressInfoItem
	{
		public UISprite iconSprite;
		public UILabel nameLabel;
		public UILabel totalAttackLabel;
		public UILabel stoneLabel;
		public GameObject fortressSimpleObj;
		public UISprite[] fortressSimpleList;
		public GuildBattleFortressObject[] fortressObjs;
		public UILabel totalSliderLabel;
		public UISlider totalSlider;
		public GameObject hpbarObj;
		public ParticleSystem attackEffect;
		public GameObject hideObject;
		public UIButton stoneBtn;
		public UIButton attackBtn;
	}
}
