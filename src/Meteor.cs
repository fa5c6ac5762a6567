/*
 * Runs one falling-meteor hazard from warning to impact to cleanup. CreateGimmick puts the warning
 * effect at the target point and starts a coroutine that waits the warning time. It then shows the
 * meteor 10 units above that point and switches to START_END. Update drives it from there: each
 * frame it drops the meteor until it reaches the player's height, then settles the hit on the
 * player or on the ground. The HIT state then shows the impact effect and begins a delayed
 * self-destroy. The state field, which the base class shares, is the only thing that orders these
 * steps.
 */
using UnityEngine;
using System.Collections;

public class Meteor : Gimmick
{
	/// <summary>
	/// 命中エフェクトオブジェクト
	/// </summary>
	public GameObject hitObj_;

	/// <summary>
	/// 予兆エフェクトオブジェクト
	/// </summary>
	public GameObject warningEffect_;


	/// <summary>
	/// 落下音用
	/// </summary>
	public AudioSource audioSource_;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void CreateGimmick ()
	{
		base.CreateGimmick ();

		// エフェクトオブジェクトの座標を指定
		warningEffect_.transform.position = _data.pos;

		// 隕石が落ちるまでの待機状態
		StartCoroutine("ReadyMeteor");
	}

	/// <summary>
	/// 隕石が落ちるまでの待機状態.
	/// </summary>
	/// <returns>The meteor.</returns>
	private IEnumerator ReadyMeteor()
	{
		// 被弾までの待機時間
		yield return new WaitForSeconds(_data.warningTime);
		// 隕石を落とす状態
		FallingMeteor();
	}

	/// <summary>
	/// 隕石を落とす状態.
	/// </summary>
	private void FallingMeteor()
	{
		// エフェクト開始

		gimmickObj_.SetActive(true);

		// Start 10 units above the target. The sound threshold in UpdatePosition (10 × 0.75 = 7.5)
		// is tied to this height.
		Vector3 pos = _data.pos;
		pos.y += 10.0f;

		gimmickObj_.transform.position = pos;

		// Hands per-frame movement over to Update, which only acts on START_END and HIT.
		state = GIMMICK_STATE.START_END;
	}

	protected override void Update()
	{
		base.Update ();

		// START does nothing, so the meteor stays still until FallingMeteor changes the state.
		switch ( state )
		{
		case GIMMICK_STATE.START		: break;
		case GIMMICK_STATE.START_END	: UpdatePosition(); break;
		case GIMMICK_STATE.HIT			: UpdateHit();		break;
		}
	}

	/// <summary>
	/// 指定AIが範囲内に入っているかどうか
	/// </summary>
	/// <returns>判定結果</returns>
	/// <param name="ai">判定用ai</param>
	public override bool IsInRange( AI ai = null )
	{
		if( null == ai )
		{
			ai = GetMyPlayerAI();
		}

		if( null != ai )
		{
			// Compares squared distance, so the hit radius is √2.9, about 1.70 units, measured in
			// 3D from the meteor to the player's root.
			return ( gimmickObj_.transform.position - ai.cachedRootTransform.position).sqrMagnitude < 2.9f;
		}
		return false;
	}

	/// <summary>
	/// 落下更新処理
	/// </summary>
	private void UpdatePosition()
	{
		AI ai = GetMyPlayerAI();

		// Height is measured against the player's current root, not the target point. The meteor
		// therefore lands when it reaches the player's level.
		float lenY = gimmickObj_.transform.position.y - ai.cachedRootTransform.position.y;

		// Both branches set HIT, so this landing check runs only once.
		if( lenY <= 0.0f )
		{
			// HIT場へ
			if( IsInRange() )
			{
				OnHitPlayer();
			}else{
				OnHitTerrain();
			}
		}else{
			Vector3 pos = gimmickObj_.transform.position;

			// The flag makes the fall sound play just once, when the meteor is within 7.5 units
			// above the player.
			if ( !isAudioPlayed_ && lenY <= 10.0f * 0.75f) {
				isAudioPlayed_ = true;
				AudioManager.PlaySFX(audioSource_);
			}

			// Scales a drop of 0.25 units per 1/60 s by deltaTime, so the fall speed is 15 units
			// per second at any frame rate.
			pos.y -= 0.25f * Time.deltaTime * 60.0f;
			gimmickObj_.transform.position = pos;
			// 座標回転を回転の0.2で。
			gimmickObj_.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0.20f, 0));
		}
	}

	/// <summary>
	/// HIT更新処理
	/// </summary>
	private void UpdateHit()
	{
		// Runs in the same frame HIT is set. DestroyGimmick sets DESTROY before its first yield,
		// so this body runs only once.
		gimmickObj_.SetActive( false );

		// プレイヤーに当たる
		NgObject.RemoveAllChildObject( warningEffect_, true );
		hitObj_.SetActive( true );

		// ギミック座標設定
		Vector3 pos = _data.pos;
		hitObj_.transform.position = pos;

		// Destroy
		StartCoroutine ("DestroyGimmick");
	}

	/// <summary>
	/// ステージ破棄用処理
	/// </summary>
	/// <returns>コルーチン用</returns>
	protected override IEnumerator DestroyGimmick()
	{
		// Unregisters first and moves to DESTROY at once, so Update stops re-entering UpdateHit.
		// The object is kept for 3 seconds so the impact effect can play.
		GimmickManager.instance.DestroyGimmick (this);

		state = GIMMICK_STATE.DESTROY;

		yield return new WaitForSeconds ( 3.0f );

		Destroy ( gameObject );
	}

	/// <summary>
	/// プレイヤーに当たったら処理
	/// </summary>
	private void OnHitPlayer()
	{
		// State moves to HIT before any damage check, so the impact still happens when the player
		// is invincible.
		state = GIMMICK_STATE.HIT;

		// ダメージを適用するACIの取得
		AI ownerAi = LevelManager.instance.GetMyPlayerAI();

		if ( null != ownerAi ) {
			if( null != ownerAi.shadowAI && ownerAi.shadowAI.cachedRootGameObject.activeInHierarchy ) {
				// An active Shadow2 or Shadow3 summon takes the hit in place of the player. Other
				// summon types do not.
				if( ownerAi.shadowAI.summonType == SummonType.Shadow2 ||
				    ownerAi.shadowAI.summonType == SummonType.Shadow3) {
					ownerAi = ownerAi.shadowAI;
				}
			}
			
			// 無敵状態の場合はギミックからのダメージを受けない
			if ( ownerAi._buffManager.IsExistInvincible() ) {
				return;
			}

			// Passes no buff data, unlike MeteorBuff, which passes its _buffData.
			ownerAi.HitMeteor( this.gameObject, null );
		}
	}

	/// <summary>
	/// 地面に落ちたら処理
	/// </summary>
	private void OnHitTerrain()
	{
		state = GIMMICK_STATE.HIT;
	}

	/// <summary>
	/// Empty: cleanup is done by DestroyGimmick.
	/// </summary>
	protected override void UpdateDestroy ()
	{
	}

	protected override void UpdateRangeList ()
	{

	}
}
