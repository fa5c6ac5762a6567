/*
 * Keeps the device's push-notification switches (general and night) in step with GameConfig, where
 * 0 means on and 1 means off. Each public setter records which switch the user touched. It sends
 * both desired values to the platform plugin and remembers them in the static fields. The plugin's
 * callback then either shows its error text in a popup, or copies the remembered values into
 * GameConfig and dispatches an APP_PUSH_SETTING event. GetAllowPushNotification asks the plugin
 * for the current state and overwrites GameConfig from its JSON reply. These calls are
 * asynchronous and share the static fields, so a second setter call made before the first callback
 * replaces the remembered values.
 */
using Monster;

public static class AlarmPushSetting
{
	// latest setting value
	private static bool bAlarmNotice = false;
	/// <summary>
	/// Night switch as last requested; ApplySettings compares it with GameConfig once the plugin
	/// answers.
	/// </summary>
	private static bool bAlarmNight;

	private static bool bChangeAlarmNight;	// night setting change?
	/// <summary>
	/// Both setters set this to true, and it is passed on as the event's VisableNotice argument.
	/// The reply to GetAllowPushNotification sends false instead.
	/// </summary>
	private static bool bVisibleNotice;

	/// <summary>
	/// Turns the general switch to tf and resends the night switch unchanged, turning its stored
	/// 0/1 into a bool (0 gives true).
	/// </summary>
	public static void SetAlarmNotice(bool tf)
	{
		bVisibleNotice = true;
		bChangeAlarmNight = false;

		SetAllowPushNotification(tf, TManager<GameConfig>.Instance.alarmNoticeNight == 0);
	}

	/// <summary>
	/// Mirror of SetAlarmNotice: changes only the night switch and marks it as the one changed, so
	/// ApplySettings reports the night value.
	/// </summary>
	public static void SetAlarmNoticeNight(bool tf)
	{
		bVisibleNotice = true;
		bChangeAlarmNight = true;

		SetAllowPushNotification(TManager<GameConfig>.Instance.alarmNotice == 0, tf);
	}

	private static void SetAllowPushNotification(bool tf_Notice, bool tf_Night)
	{
		// save latest setting value
		bAlarmNotice = tf_Notice;
		bAlarmNight = tf_Night;

		// The second argument is always true; the plugin answers later through
		// OnSetAllowPushNotification.
		PlatformPlugins.instance.SetAllowPushNotification(tf_Notice, true, tf_Night, OnSetAllowPushNotification);
	}

	private static void OnSetAllowPushNotification(string result)
	{
		// Here a null or empty reply means success. Any other text is an error message shown as it
		// is, and GameConfig keeps its old values.
		bool success = string.IsNullOrEmpty(result);
		if (success)
		{
			ApplySettings(success);
		}
		else
		{
			PopupUI.instance.ShowOk(result);
		}
	}

	public static void GetAllowPushNotification()
	{
		PlatformPlugins.instance.GetAllowPushNotification(OnGetAllowPushNotification);
	}

	private static void OnGetAllowPushNotification(string result)
	{
		// Unlike the set callback, a non-empty reply means success here, since it must carry the
		// JSON below.
		bool success = !string.IsNullOrEmpty(result);

		// result json
		// {
		//	   notice:false,
		//	   game:false,
		//	   nightnotice:true
		// }
		bool notice = false;
		bool game = false;
		bool nightnotice = false;
		if (success)
		{
			{
				LitJson.JsonReader reader = new LitJson.JsonReader(result);
				// Scans every token; a property that is absent leaves its flag false, which is
				// stored below as 1 (off).
				while (reader.Read()) 
				{
					if (JsonUtil.IsPropertyName(reader, "notice"))
						notice = JsonUtil.GetValueBoolean(reader);
					else if (JsonUtil.IsPropertyName(reader, "game"))
						game = JsonUtil.GetValueBoolean(reader);
					else if (JsonUtil.IsPropertyName(reader, "nightnotice"))
						nightnotice = JsonUtil.GetValueBoolean(reader);
				}
			}

			TManager<GameConfig>.Instance.alarmNotice = (notice == true ? 0 : 1);
			TManager<GameConfig>.Instance.alarmNoticeNight = (nightnotice == true ? 0 : 1);
		}
		else
		{
			// With no reply, both switches are recorded as off.
			TManager<GameConfig>.Instance.alarmNotice = 1;
			TManager<GameConfig>.Instance.alarmNoticeNight = 1;
		}

		CustomEventObj a_customEvent = new CustomEventObj(CustomEventObj.APP_PUSH_SETTING);
		// TextIndex 0 with VisableNotice false marks a refresh rather than a report of a user
		// change.
		a_customEvent.arguments.Add("TextIndex", 0);
		a_customEvent.arguments.Add("VisableNotice", false);
		EventManager.Instance.dispatchEvent(a_customEvent);
	}

	private static void ApplySettings(bool success)
	{
		CustomEventObj a_customEvent = new CustomEventObj(CustomEventObj.APP_PUSH_SETTING);
		if (success)
		{
			// Stays 0 when the touched switch already matched GameConfig. Example: the night
			// switch is turned off while alarmNoticeNight is 0. bAlarmNight false gives 1, which
			// differs, so GameConfig becomes 1, and as bChangeAlarmNight is true, TextIndex is 1.
			int nTextIndex = 0;
			if (TManager<GameConfig>.Instance.alarmNotice != (bAlarmNotice == true ? 0 : 1))
			{
				TManager<GameConfig>.Instance.alarmNotice = (bAlarmNotice == true ? 0 : 1);
				// A change to the switch the user did not touch is still saved but does not set
				// the text index.
				if (!bChangeAlarmNight)
				{
					nTextIndex = TManager<GameConfig>.Instance.alarmNotice;
				}
			}

			if (TManager<GameConfig>.Instance.alarmNoticeNight != (bAlarmNight == true ? 0 : 1))
			{
				TManager<GameConfig>.Instance.alarmNoticeNight = (bAlarmNight == true ? 0 : 1);
				if (bChangeAlarmNight)
				{
					nTextIndex = TManager<GameConfig>.Instance.alarmNoticeNight;
				}
			}

			a_customEvent.arguments.Add("TextIndex", nTextIndex);
		}
		else
		{
			if (bVisibleNotice && a_customEvent != null)
			{
				if (LobbySceneBase.GetCurrentScene() == LobbySceneBase.SceneIndex.SI_LOBBY)
					a_customEvent.arguments.Add("TextIndex", 2);
				else
					a_customEvent.arguments.Add("TextIndex", 3);
			}
			else
			{
				a_customEvent.arguments.Add("TextIndex", 0);
			}

			TManager<GameConfig>.Instance.alarmNotice = (bAlarmNotice == true ? 1 : 0);
			TManager<GameConfig>.Instance.alarmNoticeNight = (bAlarmNight == true ? 1 : 0);
		}

		a_customEvent.arguments.Add("VisableNotice", bVisibleNotice);
		EventManager.Instance.dispatchEvent(a_customEvent);
	}
}
