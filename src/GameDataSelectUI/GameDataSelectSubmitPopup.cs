/*
 * Shows the nicknames from two PIDInfo records and the most recent last-login time among them,
 * then runs the stored callback when it closes. Show forwards to OnShow on the singleton instance.
 * The submit button closes through OnClose, so the callback runs before the base close.
 */
using UnityEngine;
using gu3.Localization;
using Monster;
using NetworkResult = Monster.NetworkResult;
using LitJson;

namespace GameDataSelectUI
{
	/// <summary>
	/// 데이터 불러오기 창
	/// </summary>
	public class GameDataSelectSubmitPopup : AbstractPopupUI<GameDataSelectSubmitPopup>
	{
		public UILabel _labelNickServ1;
		public UILabel _labelNickServ2;
		public UILabel _labelLastLoginTime;		

		#region Field
		CallbackVoidFunc mOKFunc;
		#endregion

		#region LifeCycle
		
		protected override void OnAwake()
		{
			base.OnAwake();			
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		#endregion

		#region Public
		public static void Show(NetworkResult.PIDInfo bernaInfo, NetworkResult.PIDInfo bibianInfo, CallbackVoidFunc ok_func)
		{
			instance.OnShow(bernaInfo, bibianInfo, ok_func);
		}
		#endregion

		#region OnEvent
		void OnShow(NetworkResult.PIDInfo bernaInfo, NetworkResult.PIDInfo bibianInfo, CallbackVoidFunc ok_func)
		{			
			if(ok_func != null)
			{
				// A null ok_func keeps the callback from an earlier Show rather than clearing it.
				mOKFunc = ok_func;
			}


			try
			{
				_labelNickServ1.text = (bernaInfo == null || string.IsNullOrEmpty(bernaInfo.nickname)) ? "-" : bernaInfo.nickname;
				_labelNickServ2.text = (bibianInfo == null || string.IsNullOrEmpty(bibianInfo.nickname)) ? "-" : bibianInfo.nickname;

				// Zero stands for no login time: with both records the later one wins (1000 vs
				// 2000 gives 2000), with one record its own value is used, and 0 is shown as a
				// dash.
				long compareDate = 0;
				if (bernaInfo != null && bibianInfo != null)	//두계정 존재 : 최신 날짜 보여줌.
				{
					compareDate = (bernaInfo.lastlogin >= bibianInfo.lastlogin) ? bernaInfo.lastlogin : bibianInfo.lastlogin;
				}
				else if (bernaInfo != null)						//베르나 계정만 존재
				{
					compareDate = bernaInfo.lastlogin;
				}
				else if (bibianInfo != null)					//비비안 계정만 존재
				{
					compareDate = bibianInfo.lastlogin;
				}

				string timeStr = string.Format(Localization.Localize("GAMEDATASELECT06"), (compareDate == 0) ? "-" : TimerManager.GetLocalDateString(compareDate));
				_labelLastLoginTime.text = timeStr;
			}
			catch (System.Exception e)
			{
				// Errors while filling the labels are only logged, so the popup still opens.
				Debug.LogError("GameDataSelectSubmitPopup UI Error : " + e.ToString());	
			}
			
			base.OnShow();
		}

		protected override void OnClose()
		{
			if (mOKFunc != null)
			{
				mOKFunc();
			}

			base.OnClose();
		}
		#endregion

		#region UI Changer            

		#region Button Event Handler

		[NGUIEventHandler]
		void OnButtonClick_Submit()
		{
			OnClose();
		}
		#endregion
		#endregion

	}
}
