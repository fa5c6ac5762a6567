/*
 * Runs an area meteor as a buff gimmick whose state flow comes from HifBuff through three hooks.
 * OnStartEnd places and scales the effect 10 units above the target point and plays it.
 * CheckGotoHitState lowers that effect each frame and reports when it reaches the player's height.
 * OnHit then clears the effect and damages the player if in range. When no effect component is
 * assigned, the start hook plays nothing and the hit check is left to the base class.
 */
using UnityEngine;

/// <summary>
/// 範囲攻撃隕石ギミック
/// </summary>
public class MeteorBuff : HifBuff
{
	/// <summary>
	/// 命中エフェクトオブジェクト
	/// </summary>
	public CustomEffectComponent _hitObjEffct;

	/// <summary>
	/// 開始処理
	/// </summary>
	protected override void OnStartEnd()
	{
		base.OnStartEnd ();

		if ( _hitObjEffct != null )
		{
			_hitObjEffct.gameObject.SetActive (true);

			// エフェクトオブジェクトの座標を指定
			Vector3 pos = _data.pos;
			// The 10-unit start height matches the 7.5-unit sound threshold (10 × 0.75) in
			// CheckGotoHitState.
			pos.y += 10.0f;

			_hitObjEffct.transform.position = pos;

			if (! string.IsNullOrEmpty (_data.hitobject))
			{
				_hitObjEffct.prefabBundlePath = _data.hitobject;
			}

			// The effect's uniform scale equals the attack range. For example, a range of 3 gives
			// a scale of (3, 3, 3).
			_hitObjEffct.transform.localScale = new Vector3(_data.range, _data.range, _data.range);


			_hitObjEffct.Play ();
		}
	}

	/// <summary>
	/// ヒット処理
	/// </summary>
	protected override void OnHit()
	{
		base.OnHit ();

		// エフェクトオブジェクトの破棄
		if ( _hitObjEffct != null )
		{
			NgObject.RemoveAllChildObject( _hitObjEffct.gameObject, true );
		}

		// プレイヤーに当たっているか
		if ( IsInRange ( null ) ) {
			// ヒット
			OnHitPlayer ();
		}
	}

	/// <summary>
	/// Hitステートに移行するか
	/// </summary>
	/// <returns></returns>
	protected override bool CheckGotoHitState()
	{
		if ( _hitObjEffct != null )
		{
			AI ai = GetMyPlayerAI();

			float lenY = _hitObjEffct.transform.position.y - ai.cachedRootTransform.position.y;
			
			if( lenY <= 0.0f )
			{
				// A true result moves the base class into its hit state, and OnHit follows from
				// there.
				return true;
			}else{
				Vector3 pos = _hitObjEffct.transform.position;
				// 落下開始の音を鳴らす。
				if ( !isAudioPlayed_ && lenY <= 10.0f * 0.75f) {
					isAudioPlayed_ = true;
					// The sound flag is set even when no audio name is set. This keeps the check
					// from repeating on later frames.
					if (! string.IsNullOrEmpty (_data.audio))
					{
						AudioManager.PlaySFX(_data.audio, 0.0f, false);
					}
				}

				// 移送の落下位置を隕石の音に合わせる。
				pos.y -= 0.25f * Time.deltaTime * 60.0f;
				_hitObjEffct.transform.position = pos;
				_hitObjEffct.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0.20f, 0));
			}
		}
		else
		{
			return base.CheckGotoHitState();
			
		}
		return false;
	}

	/// <summary>
	/// プレイヤーに当たったら処理.
	/// </summary>
	private void OnHitPlayer()
	{
		// ダメージを適用するACIの取得
		AI ownerAi = GetMyPlayerAI();

		if ( null != ownerAi ) {
			// 無敵状態の場合はギミックからのダメージを受けない
			if ( ownerAi._buffManager.IsExistInvincible() ) {
				return;
			}

			// Passes this buff's data along with the hit, so the damage can carry the buff's
			// settings.
			ownerAi.HitMeteor( this.gameObject, _buffData );
		}
	}
}
