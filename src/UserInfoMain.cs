/*
 * Shows another user's profile panel in the lobby. Refresh requests "friendinfo" for userData.usn,
 * and onSuccess streams the JSON "detail" object into slot ids, the character and pet lists,
 * league grade, guild info and flags. It then resolves the three team slots and the pet slot and
 * calls UpdateUI to fill labels, character view slots 1–4 and the add, send and guild-invite
 * buttons. The friend request, friendship-point send and guild invite each open a confirm popup
 * whose OK calls a method by name. That method sends a web request whose success and failure
 * handlers are also passed as strings. userData must be set before the object is enabled, because
 * OnEnable triggers Refresh and every later step reads userData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/userinfo/UserInfoMain")]
public class UserInfoMain : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set in Awake and cleared in OnDestroy; the most recent Awake wins if
	/// several instances exist.
	/// </summary>
	static public UserInfoMain instance;

	/// <summary>
	/// Slots 1 to 3 of this view hold the team characters and slot 4 holds the pet; loading id 0
	/// into a slot empties it.
	/// </summary>
	public LobbyCharacterView characterView;
	public ClickToOpenPanel characterListEvent;
	/// <summary>
	/// nameLabel and gradeGauges are indexed 0..2 by the loops in Reset and UpdateUI, so each needs
	/// at least three entries.
	/// </summary>
	public UILabel[] nameLabel;
	public UIImageGauge[] gradeGauges;

	/// <summary>
	/// The parent of this texture acts as the profile frame and is toggled separately from the
	/// texture, which hides while block_info_ is set.
	/// </summary>
	public UITexture profileTexture;

	public UILabel nickLabel;
	public UISprite kakaoSprite;
	/// <summary>
	/// Child 0 of this button must carry a TweenScale, which EnableButton and DisableButton turn on
	/// and off.
	/// </summary>
	public UIButton addButton;

	public GameObject friendInfo;
	public UIButton sendButton;
	/// <summary>
	/// Holds the cooldown label that UpdateTimer rewrites every second while a friendship point
	/// cannot be sent yet.
	/// </summary>
	public GameObject timeObjectPoint;
	public GameObject _buttonOpenNew;
	

	/// <summary>
	/// Only index 0 is set, from the synced pvp league grade.
	/// </summary>
	public EmblemIcon[] leagueEmblem;

	public GameObject guildInfo;
	public UISprite guildGrade;
	public UILabel guildName;
	/// <summary>
	/// Optional; every use is null-checked, and it shows only when the viewer can manage their own
	/// guild and the target has no guild level.
	/// </summary>
	public UIButton guildInviteButton;

	/// <summary>
	/// Team slot character ids from "csn", "slot2_csn" and "slot3_csn"; 0 means an empty slot,
	/// since GetCharacterData returns null for 0.
	/// </summary>
	private long csn_;
	private long slot2csn_;
	private long slot3csn_;
	/// <summary>
	/// Written by both "pet_no" and "slotPetCsn"; whichever appears later in the response wins.
	/// </summary>
	private long slotPetcsn_;
	/// <summary>
	/// Cleared at the start of every onSuccess, so a response without guild_info does not show the
	/// previous user's guild.
	/// </summary>
	private string guildName_;
	private int guildGrade_;
	/// <summary>
	/// Stays null unless the response contains a guild_info object.
	/// </summary>
	private GuildApplyData m_guildApplyData;
	public GuildApplyData guildApplyData { get { return m_guildApplyData; }}

	/// <summary>
	/// Cleared only when a response includes "characters"; a response without it leaves the
	/// previous entries in place.
	/// </summary>
	public List<CharacterData> character_list = new List<CharacterData>();
    /// <summary>
    /// Fixed three entries, indexed by slot number minus one, filled at the end of onSuccess.
    /// </summary>
    private CharacterData[] _teamDeckCharacters = new CharacterData[3];

    public List<PetData> pet_list = new List<PetData>();
    public PetData _teamDeckPet;

    /// <summary>
    /// The user whose profile is shown; Refresh does nothing while it is null or its usn is 0.
    /// </summary>
    public UserData userData;

	/// <summary>
	/// True when the server sends a non-zero block_info; hides the profile image. It is forced
	/// false when the user is the viewer's friend.
	/// </summary>
	private bool block_info_;
	private bool is_guest_;

	/// <summary>
	/// Registers the panel with the lobby under LobbyScene.UserInfo and deactivates it, so OnEnable
	/// (and therefore Refresh) runs only when the lobby later shows it.
	/// </summary>
	private void Awake() {
		instance = this;
		gameObject.SetActive(false);

		if (null != LobbySceneBase.instance)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.UserInfo, gameObject);
		}
	}

	private void OnDestroy () {
		instance = null;
	}

	/// <summary>
	/// Sends a cached GET through WWWUtil; the response reaches onSuccess by message name, and no
	/// failure handler name is given.
	/// </summary>
	public void Refresh() {
		if (userData == null) return;
		if (userData.usn == 0) return;

		// The viewer's session id comes from FriendManager and the target is passed as fusn.
		string url = "friendinfo?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData.usn;
		WWWUtil.instance.CachedGet(url, gameObject, "onSuccess", string.Empty, 900.0f, false);
	}

	/// <summary>
	/// Resets the optional parts to hidden before each load; UpdateUI shows them again based on the
	/// new response.
	/// </summary>
	private void OnEnable() {
		_buttonOpenNew.SetActive(true);
		friendInfo.SetActive(false);
		guildInfo.SetActive(false);
        if (null != guildInviteButton)
            guildInviteButton.gameObject.SetActive(false);

		Refresh();
	}

	private void OnDisable() {
	}

	/// <summary>
	/// Reset clears userData, so enabling the panel again without assigning a new user makes
	/// Refresh return early.
	/// </summary>
	private void OnBack() {
		Reset();
	}

	/// <summary>
	/// Empties the three team slots and the pet slot 4, blanks the labels and gauges, and hides the
	/// profile frame. The slot ids and the character and pet lists are not cleared here.
	/// </summary>
	private void Reset() {
		userData = null;
		guildName_ = string.Empty;
		guildGrade_ = 0;
		m_guildApplyData = null;

		for (int i = 0; i < 3; i++) {
			characterView.LoadCharacter(i + 1, 0, false, false, 0, false);
			nameLabel[i].text = string.Empty;
			gradeGauges[i].SetCount(0, 1);
		}

		characterView.LoadCharacter(4, 0, false, false, 0, false);

		profileTexture.transform.parent.gameObject.SetActive(false);
		profileTexture.mainTexture = null;
		nickLabel.text = string.Empty;
		kakaoSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Walks the token stream until it meets the "detail" property; the inner loop then consumes
	/// the rest of the stream, so only properties read after "detail" are applied. userData must be
	/// non-null because img_url, friend_rank and league data write into it. After parsing, the team
	/// slot ids are resolved against character_list and the pet id against pet_list, and UpdateUI
	/// runs.
	/// </summary>
	private void onSuccess(string text) {
		guildName_ = string.Empty;
		guildGrade_ = 0;
		m_guildApplyData = null;

		JsonReader reader = new JsonReader(text);
		while (reader.Read()) {
			if (JsonUtil.IsPropertyName(reader, "detail")) {
				while (reader.Read()) {
					if (JsonUtil.IsPropertyToken(reader)) {
						if (JsonUtil.IsPropertyName(reader, "csn")) {
							csn_ = JsonUtil.GetValueLong(reader);
						} else if (JsonUtil.IsPropertyName(reader, "slot2_csn")) {
							slot2csn_ = JsonUtil.GetValueLong(reader);
						} else if (JsonUtil.IsPropertyName(reader, "slot3_csn")) {
							slot3csn_ = JsonUtil.GetValueLong(reader);
						} else if (JsonUtil.IsPropertyName(reader, "pet_no")) {
							slotPetcsn_ = JsonUtil.GetValueLong(reader);
						} else if (JsonUtil.IsPropertyName(reader, "img_url")) {
							// The decrypted image url is used only if the user has no profile
							// image url yet; an existing one is kept.
							if (string.IsNullOrEmpty(userData.kakaoUserData.profile_image_url))
								userData.kakaoUserData.profile_image_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
						} else if (JsonUtil.IsPropertyName(reader, "block_info")) {
							// Any non-zero value counts as blocked, e.g. 2 gives true and 0 gives
							// false.
							block_info_ = JsonUtil.GetValueInt(reader) == 0 ? false : true;
						} else if (JsonUtil.IsPropertyName(reader, "is_guest")) {
							is_guest_ = JsonUtil.GetValueBoolean(reader);
						} else if (JsonUtil.IsPropertyName(reader, "characters")) {
							ParseCharacterList(reader);
						} else if (JsonUtil.IsPropertyName(reader, "league_data")) {
							ParseLeagueData(reader);
						} else if (JsonUtil.IsPropertyName(reader, "guild_info")) {
							// Reads the nested guild object until its own object end. guild_name
							// and guild_level go to fields and the rest into m_guildApplyData.
							// ParseGuildLabSkillList must consume its whole value, so the next
							// object end seen here is guild_info's own.
							m_guildApplyData = new GuildApplyData();

							while (reader.Read()) {
								if (JsonUtil.IsObjectEndToken(reader)) break;

								if (JsonUtil.IsPropertyToken(reader)) {
									if (JsonUtil.IsPropertyName(reader, "guild_name")) {
										guildName_ = JsonUtil.GetValue(reader);
									} else if (JsonUtil.IsPropertyName(reader, "guild_level")) {
										guildGrade_ = JsonUtil.GetValueInt(reader);
									} else if (JsonUtil.IsPropertyName(reader, "monster_grade")) {
										m_guildApplyData.monster_grade = JsonUtil.GetValueInt(reader);
									} else if (JsonUtil.IsPropertyName(reader, "laboratory_level")) {
										m_guildApplyData.laboratory_level = JsonUtil.GetValueInt(reader);
									} else if (JsonUtil.IsPropertyName(reader, "laboratory_skills")) {
										FriendManager.instance.ParseGuildLabSkillList(reader, ref m_guildApplyData.laboratory_skills);
									} 
								}
							}
						} else if (JsonUtil.IsPropertyName(reader, "friend_rank")) {
							userData._pvpRank = JsonUtil.GetValueInt(reader);
						} else if (JsonUtil.IsPropertyName(reader, "slotPetCsn")) {
							slotPetcsn_ = JsonUtil.GetValueLong(reader);
						} else if (JsonUtil.IsPropertyName(reader, "pets")) {
							ParsePetList(reader);
						}
					}
				}
			}
		}
		reader.Close();

		// Friends always see the profile image, whatever block_info said.
		if (FriendManager.instance.IsMyFriend(userData.usn))
		{
			block_info_ = false;
		}

		// A slot id of 0, or one with no match in character_list, leaves that slot null, and
		// UpdateUI shows it empty.
		_teamDeckCharacters[0] = GetCharacterData(csn_);
		_teamDeckCharacters[1] = GetCharacterData(slot2csn_);
		_teamDeckCharacters[2] = GetCharacterData(slot3csn_);
        // List.Find returns null when no pet matches, which makes UpdateUI empty the pet slot.
        _teamDeckPet = pet_list.Find(x => x.csn == slotPetcsn_);
		UpdateUI();
	}

	/// <summary>
	/// Expects the reader to be on the "characters" property. Each object start creates a
	/// CharacterData and each object end applies the soulstones, checks the skin and adds the
	/// character. The array end stops the loop. The training parsers must consume their nested
	/// objects, or their object ends would be taken as a character's end.
	/// </summary>
	void ParseCharacterList(JsonReader reader) {
		character_list.Clear();

		// Keys s1..s5 write indices 0..4, so CommonConst.SoulStoneSlotCount must be at least 5.
		// The arrays are allocated once per call and reused for each character in the array.
		int[] new_soulstone_id = new int[CommonConst.SoulStoneSlotCount];
		int[] new_soulstone_enchant = new int[CommonConst.SoulStoneSlotCount];
		int[] new_soulstone_option_type = new int[CommonConst.SoulStoneSlotCount];
		int[] new_soulstone_option_value = new int[CommonConst.SoulStoneSlotCount];

		Array.Clear(new_soulstone_id, 0, new_soulstone_id.Length);
		Array.Clear(new_soulstone_enchant, 0, new_soulstone_id.Length);
		Array.Clear(new_soulstone_option_type, 0, new_soulstone_option_type.Length);
		Array.Clear(new_soulstone_option_value, 0, new_soulstone_option_value.Length);

		CharacterData new_character = null;

		while (reader.Read()) {
			if (JsonUtil.IsArrayEndToken(reader)) {
				break;
			} else if (JsonUtil.IsObjectStartToken(reader)) {
				new_character = new CharacterData();
			} else if (JsonUtil.IsObjectEndToken(reader)) {
				// Soulstones are applied only at the object end, after every property of the
				// character has been read, whatever order the keys came in.
				for (int i = 0; i < new_soulstone_id.Length; ++i) {
					new_character.SetEquipedSoulStone(0, new_soulstone_id[i], new_soulstone_enchant[i], (EquipAbilityType)new_soulstone_option_type[i], new_soulstone_option_value[i]);
				}

				// 이전 버전의 스킨은 원본 스킨으로 적용
				if (CharacterDataManager.GetCharacterIDWithoutSkin(new_character.skinIdx) != new_character.character) {
					new_character.skinIdx = 0;
				}

				character_list.Add(new_character);
			} else if (JsonUtil.IsPropertyToken(reader)) {
				// Short keys (exp, csn, ctype, wid, wlv, ...) set the same fields as the long keys
				// further down.
				if (JsonUtil.IsPropertyName(reader, "exp")) {
					new_character.exp = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "enchant_lv")) {
					new_character.enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "csn")) {
					new_character.csn = JsonUtil.GetValueLong(reader);
				} else if (JsonUtil.IsPropertyName(reader, "ctype")) {
					new_character.character = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "wid")) {
					new_character.weapon_item_id = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "aid")) {
					new_character.armor_item_id = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "nid")) {
					new_character.necklace_item_id = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "rid")) {
					new_character.ring_item_id = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "oid")) {
					new_character.orb_item_id = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "skill_order")) {
					new_character.skillChange = JsonUtil.GetValue(reader);
				} else if (JsonUtil.IsPropertyName(reader, "wlv")) {
					new_character.weapon_enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "alv")) {
					new_character.armor_enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "nlv")) {
					new_character.necklace_enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "rlv")) {
					new_character.ring_enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "olv")) {
					new_character.orb_enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "costume_id")) {
					new_character.skinIdx = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "costume_grade")) {
					new_character.skin_grade = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "max_exp")) {
					new_character.maxExp = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s1id")) {
					new_soulstone_id[0] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s2id")) {
					new_soulstone_id[1] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s3id")) {
					new_soulstone_id[2] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s4id")) {
					new_soulstone_id[3] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s5id")) {
					new_soulstone_id[4] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s1lv")) {
					new_soulstone_enchant[0] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s2lv")) {
					new_soulstone_enchant[1] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s3lv")) {
					new_soulstone_enchant[2] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s4lv")) {
					new_soulstone_enchant[3] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s5lv")) {
					new_soulstone_enchant[4] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s1ot")) {
					new_soulstone_option_type[0] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s2ot")) {
					new_soulstone_option_type[1] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s3ot")) {
					new_soulstone_option_type[2] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s4ot")) {
					new_soulstone_option_type[3] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s5ot")) {
					new_soulstone_option_type[4] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s1ov")) {
					new_soulstone_option_value[0] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s2ov")) {
					new_soulstone_option_value[1] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s3ov")) {
					new_soulstone_option_value[2] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s4ov")) {
					new_soulstone_option_value[3] = JsonUtil.GetValueInt(reader);
				} else if(JsonUtil.IsPropertyName(reader, "s5ov")) {
					new_soulstone_option_value[4] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "orb_item_enabled")) {
					new_character.orb_slot_enable = JsonUtil.GetValueBoolean(reader);
				} else if (JsonUtil.IsPropertyName(reader, "is_awaken")) {
					new_character.IsArousalCharacter = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "weapon_item_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.weapon_item_id = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "armor_item_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.armor_item_id = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "necklace_item_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.necklace_item_id = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "ring_item_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.ring_item_id = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "orb_item_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.orb_item_id = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "weapon_enchant_lv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.weapon_enchant_lv = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "armor_enchant_lv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.armor_enchant_lv = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "necklace_enchant_lv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.necklace_enchant_lv = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "ring_enchant_lv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.ring_enchant_lv = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "orb_enchant_lv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_character.orb_enchant_lv = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone1_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_id[0] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone2_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_id[1] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone3_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_id[2] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone4_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_id[3] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone5_id"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_id[4] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone1_elv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_enchant[0] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone2_elv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_enchant[1] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone3_elv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_enchant[2] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone4_elv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_enchant[3] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone5_elv"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_enchant[4] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_type"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_type[0] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_type"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_type[1] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_type"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_type[2] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_type"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_type[3] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_type"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_type[4] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_value"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_value[0] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_value"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_value[1] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_value"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_value[2] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_value"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_value[3] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_value"))
				{
					Debug.LogError("UserInfoMain.ParseCharacterList: " + reader.Value.ToString().ToLower());
					new_soulstone_option_value[4] = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "training_info")) {
					CommonUtil.ParseCharTrainingData (ref new_character, reader);
				} else if (JsonUtil.IsPropertyName(reader, "item_training_info")) {
					CommonUtil.ParseEquipTrainingData (ref new_character, reader);
				}
			}
		}
	}

	/// <summary>
	/// Same token walk as ParsePetList's caller expects: an object start creates a PetData, an
	/// object end adds it, the array end stops, and an array start is skipped.
	/// </summary>
	private void ParsePetList(JsonReader reader)
    {
		pet_list.Clear();

		PetData new_pet = null;

		while (reader.Read())
		{
			if (reader.Token == JsonToken.ArrayStart)
			{
			}
			else if (reader.Token == JsonToken.ArrayEnd)
			{
				break;
			}
			else if (reader.Token == JsonToken.ObjectStart)
			{
				new_pet = new PetData();
			}
			else if (reader.Token == JsonToken.ObjectEnd)
			{
				pet_list.Add(new_pet);
			}
			else if (reader.Token == JsonToken.PropertyName)
			{
				if (JsonUtil.IsPropertyName(reader, "pet_id")) {
					new_pet.character = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "pet_no")) {
					new_pet.csn = JsonUtil.GetValueLong(reader);
				} else if (JsonUtil.IsPropertyName(reader, "attribute_type")) {
					new_pet.normal_skill_type = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "skill_info_1")) {
					// The skill values arrive as strings; "12" gives 12, while "" or "abc" gives 0
					// through the fallback assignment.
					string ability = JsonUtil.GetValue(reader);
					if (string.IsNullOrEmpty(ability) || !int.TryParse(ability, out new_pet.rare_skill_type))
						new_pet.rare_skill_type = 0;
				} else if (JsonUtil.IsPropertyName(reader, "skill_info_2")) {
					string ability = JsonUtil.GetValue(reader);
					if (string.IsNullOrEmpty(ability) || !int.TryParse(ability, out new_pet.rare_unique_skill_type))
						new_pet.rare_unique_skill_type = 0;
				} else if (JsonUtil.IsPropertyName(reader, "skill_info_3")) {
					string ability = JsonUtil.GetValue(reader);
					if (string.IsNullOrEmpty(ability) || !int.TryParse(ability, out new_pet.awake_skill_type))
						new_pet.awake_skill_type = 0;
				} else if (JsonUtil.IsPropertyName(reader, "enchant_exp")) {
					new_pet.enchant_pnt = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "enchant_lv")) {
					new_pet.enchant_lv = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "lock_yn")) {
					new_pet.locked = JsonUtil.GetValueBoolean(reader);
				}
			}
		}
    }

	/// <summary>
	/// Reads league_data until its first object end, so it expects a flat object; only
	/// pvp_league_grade is kept.
	/// </summary>
	private void ParseLeagueData(JsonReader reader)
	{
		while (reader.Read())
		{
			if (JsonUtil.IsObjectEndToken(reader))
				break;

			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "pvp_league_grade"))
				{
					userData.pvp_league_grade = JsonUtil.GetValueInt(reader);
				}
			}
		}
	}


	/// <summary>
	/// Must run after onSuccess has filled the slots, flags and guild fields. It shows the profile
	/// frame, loads the image unless blocked, then sets the league emblem, the add and send
	/// buttons, the guild area, the three character slots and the pet slot.
	/// </summary>
	private void UpdateUI() {
		profileTexture.transform.parent.gameObject.SetActive(true);
		if (block_info_ == false) {
			profileTexture.gameObject.SetActive(true);
			GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(userData.kakaoUserData.profile_image_url, profileTexture, userData.kakaoUserData.userid);
		}
		else
			profileTexture.gameObject.SetActive(false);

		nickLabel.text = userData.nick;
		kakaoSprite.gameObject.SetActive(userData.isKakaoFriend);
		// The add button, send button and timer start hidden; the branches below show only the
		// ones that apply.
		addButton.gameObject.SetActive(false);
		sendButton.gameObject.SetActive(false);
		timeObjectPoint.SetActive(false);

		// The grade is passed by ref so it can be synced from _pvpRank before the emblem reads it.
		CommonUtil.SyncPvPLeagueGradeClient(userData._pvpRank, ref userData.pvp_league_grade);
		leagueEmblem[0].SetData((E_PVPGRADE) userData.pvp_league_grade);
		// On the viewer's own profile, or when the target is a guest, the add button shows but is
		// disabled.
		if (FriendManager.instance.IsMyUsn(userData.usn) || is_guest_) {
			addButton.gameObject.SetActive(true);
			addButton.isEnabled = false;
		}
		else {
			// Friends get no add button and go through UpdateButton for the send button. Others
			// get an add button that stays disabled while a request is already pending.
			if (userData.isKakaoFriend || userData.buddystate == FRIEND_STATE.ISFRIEND) {
				UpdateButton();
			} else {
				addButton.gameObject.SetActive(true);
				addButton.isEnabled = !(userData.buddystate == FRIEND_STATE.REQUEST);
			}
		}

		// Keeps the button's pulse tween in step with its enabled state.
		if (addButton.gameObject.activeSelf)
		{
			if (addButton.isEnabled)
				EnableButton();
			else
				DisableButton();
		}



		// ## 클랜 정보
		if (guildGrade_ != 0) {
			// For example a guild level of 3 picks the sprite "grade_3s".
			guildInfo.SetActive(true);
			guildName.text = guildName_;
			guildGrade.spriteName = string.Format("grade_{0}s", guildGrade_);
			guildGrade.MakePixelPerfect();
		} else if (FriendManager.instance.myData.guildData.hasJoined()) {	//가입되어 있으면
			guildInfo.SetActive(false);

			if (FriendManager.instance.myData.guildData.isManagerGrade && null != guildInviteButton)
				guildInviteButton.gameObject.SetActive(true);
		}

		// ## 캐릭터 정보 갱신
		for (int i = 0 ; i < 3 ; i++) {
            // Slot numbers are 1-based, so i = 0 reads slot 1.
            CharacterData data = GetCharacterDataBySlotIndex(i + 1);
			// 캐릭터 정보 갱신.
			if (data != null) {
				characterView.LoadCharacter(i + 1, data, false);
				// For a level 12 character named A this builds "[7cc5fb]LV12 [FFFFFF]A", coloring
				// the level part and the name differently.
				nameLabel[i].text = "[7cc5fb]LV" + data.level + " [FFFFFF]" + data.name;

				//기연의 일격 사용시 이름 빛나는 이펙트
				if (data.IsArousalCharacter == 1) {
					nameLabel[i].applyGradient = true;
					nameLabel[i].gradientBottom = CommonConst.ArousalNameColor;
				} else {
					// The gradient is switched off explicitly because the labels are reused
					// between users.
					nameLabel[i].applyGradient = false;
				}

				// The gauge color is set or reset every time, so a dark-enchant color does not
				// carry over to the next user.
				gradeGauges[i].SetCountForCharacterGrade(data, 1);
				if (data.HasDarkEnchanted) {
					gradeGauges[i].SetDarkEnchant();
				} else {
					gradeGauges[i].ResetColor();
				}
			} else {
				characterView.LoadCharacter(i + 1, 0, false, false, 0, false);
				nameLabel[i].text = string.Empty;
				gradeGauges[i].SetCount(0, 1);
			}
		}

        // ## 펫 정보 갱신
        if (_teamDeckPet != null)
        {
            // Slot 4 of the character view holds the pet.
            characterView.LoadCharacter(4, _teamDeckPet, false);
        }
        else
        {
            characterView.LoadCharacter(4, 0, false, false, 0, false);
        }

	}


    /// <summary>
    /// Returns the resolved team character for slots 1 to 3; any other index, such as 0 or 4,
    /// returns null.
    /// </summary>
    public CharacterData GetCharacterDataBySlotIndex(int slotIndex)
    {
        if (slotIndex < 1 || 3 < slotIndex)
        {
            return null;
        }

        return _teamDeckCharacters[slotIndex - 1];
    }

    /// <summary>
    /// Linear search of character_list returning the first match; 0 or an unknown id returns null.
    /// </summary>
    public CharacterData GetCharacterData(long csn)
    {
        if (csn == 0)
        {
            return null;
        }

        foreach (CharacterData cd in character_list)
        {
            if (cd.csn == csn)
            {
                return cd;
            }
        }

        return null;
    }
    /// <summary>
    /// When the viewer is logged in as a guest, an ERROR19 popup is shown and no request is made.
    /// Otherwise a confirm popup calls SendAdd on OK.
    /// </summary>
    private void ClickAdd() {
		if (Monster.TManager<GameConfig>.Instance.isGuestLogined) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR19"), null, string.Empty);
			return;
		}

		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND1"), userData.nick), gameObject, "SendAdd", string.Empty);
	}
	
	/// <summary>
	/// The request identifies the target by its escaped nick, not by usn.
	/// </summary>
	private void SendAdd() {
		string url = "addfriend?sid=" + FriendManager.instance.myData.sid;
		url += "&nick=" + CommonUtil.EscapeUriString(userData.nick);
		WWWUtil.instance.Get(url, gameObject, "onSuccessAdd", "onFailAdd");
	}

	/// <summary>
	/// A ret of 0 marks the user as a friend and flags them new; any other ret marks a pending
	/// request. The exp and mission_list values in the same response update the level and the
	/// missions. The add button is disabled in both cases, and the user is added to FriendManager
	/// only if no entry with that usn exists.
	/// </summary>
	private void onSuccessAdd(string text) {
		JsonReader reader = new JsonReader(text);
		while (reader.Read()) {
			if (JsonUtil.IsPropertyName(reader, "ret")) {
				if (JsonUtil.GetValueInt(reader) == 0) {
					PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND9"), userData.nick), null, string.Empty);
					userData.buddystate = FRIEND_STATE.ISFRIEND;
					userData.isNew = true;
				} else {
					PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND10"), userData.nick), null, string.Empty);
					userData.buddystate = FRIEND_STATE.REQUEST;
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "exp"))
			{
				userData.level = CharacterDataManager.GetLevel(JsonUtil.GetValueInt(reader));
			}
			//MissionList 주간 미션 파싱
			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
		}
		reader.Close();
		DisableButton();

		if(FriendManager.instance.FindUserData(userData.usn) == null)
		{//<MaxFriendBugFix>
			FriendManager.instance.AddFriend(userData);
		}//</MaxFriendBugFix>
	}

	/// <summary>
	/// Maps server error codes to localized popups; an unlisted code shows nothing.
	/// </summary>
	private void onFailAdd(string error) {
		if ("already-friend" == error)
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND2"), userData.nick), null, string.Empty);
		else if ("already-request" == error)
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND3"), userData.nick), null, string.Empty);
		else if ("max-request" == error)
			PopupUI.instance.ShowOk(Localization.Localize("FRIEND4"), null, string.Empty);
		else if ("max-friend" == error)
			PopupUI.instance.ShowOk(Localization.Localize("FRIEND8"), null, string.Empty);
		else if ("friend-cannot-recv" == error)
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND5"), userData.nick), null, string.Empty);
		else if ("cooltime" == error)
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("FRIEND6"), userData.nick), null, string.Empty);
	}

	/// <summary>
	/// Forwards a click to characterListEvent by sending it an OnClick message.
	/// </summary>
	void ClickCloseList() {
		characterListEvent.SendMessage("OnClick");
	}

	/// <summary>
	/// Picks the confirm text key "FRIEND" plus an id. For example, a friend matching
	/// userData.isKakaoFriend whose messages are not blocked gets "FRIEND26". OK then calls
	/// SendFriendshipPoint.
	/// </summary>
	void ClickSend() {
		int message_id = 0;
		if (userData.isKakaoFriend)
		{
			if (userData.isMessageBlocked == false)
			{
				message_id = 26;
			}
			else
			{
				message_id = 28;
			}
		}
		else
		{
			message_id = 35;
		}

		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND" + message_id), userData.nick), this.gameObject, "SendFriendshipPoint");
	}

	/// <summary>
	/// send_type is worked out by CommonUtil from userData, which is passed by ref.
	/// </summary>
	void SendFriendshipPoint() {
		string url = "sendfriendshippoint?sid=" + FriendManager.instance.myData.sid;
		url += "&target_usn=" + userData.usn;
		url += "&send_type=" + CommonUtil.GetFriendShipSendType(ref userData);

		// The response is deserialized into WWWPacket.SendFriendShipPoint and passed to
		// onSuccessSend, which handles both success and failure.
		WWWUtil.instance.Get(url, this, typeof(WWWPacket.SendFriendShipPoint), "onSuccessSend", true, false, true);
	}

	/// <summary>
	/// On failure, only "invalid-parameter" and "no-friend" raise popups, and OK on the no-friend
	/// popup calls RefreshSendButton. On success, missions update and the special-mission event
	/// fires even when the result list is empty; only the first result is used.
	/// </summary>
	void onSuccessSend(IJsonPacket packet, string text, bool failed) {
		if (failed) {
			if (text.Contains("invalid-parameter")) {
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR88"), null, string.Empty);
			}
			else if(text.Contains("no-friend")){
				PopupUI.instance.ShowOk(Localization.Localize("ERROR194"), this.gameObject, "RefreshSendButton");
			}
			return;
		}

		WWWPacket.SendFriendShipPoint param = packet as WWWPacket.SendFriendShipPoint;
		if (param.detail == null) return;

		MissionManager.UpdateMissionList(param.detail.mission_list, true, true);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(
			new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

		if(param.detail.result_list.Count <= 0) return;

		WWWPacket.SendFriendShipPoint.Result result = param.detail.result_list[0];

		// The block flag from the result is stored before the message check further down.
		userData.message_blocked = result.block_message;

		// The cooldown starts only when the server confirms the send was for this same user;
		// UpdateButton then switches to the countdown.
		if (result.is_send == 1 && result.usn == userData.usn) {
			userData.friendship_sender.StartTime();
			UpdateButton();
			AudioManager.PlaySFX("Heart_send", 0, false);
			CyraVan.GiftFPoint(userData.usn);
		}

		if (userData.isMessageBlocked == false)
		{
			string message = string.Format(Localization.Localize("FRIEND24"), FriendManager.instance.myData.kakaoUserData.name);
			PlatformPlugins.instance.KakaoSendTemplateMessage(userData, message, 1166);

		}
	}

	/// <summary>
	/// Marks the user as not a friend and re-evaluates the send button and timer.
	/// </summary>
	void RefreshSendButton()
	{
		userData.buddystate = FRIEND_STATE.NOT;
		UpdateButton();
	}

	bool IsSendable() {
		return userData.friendship_sender.IsSendable();
	}

	/// <summary>
	/// Does nothing unless gift sending is enabled for the viewer. It stops any running countdown
	/// by name, which works because UpdateTimer is started by name, hides both controls, then shows
	/// either the send button or a fresh countdown for friends.
	/// </summary>
	void UpdateButton() {
		if (FriendManager.instance.myData.enabled_gift_cash) {
			StopCoroutine("UpdateTimer");
			sendButton.gameObject.SetActive(false);
			timeObjectPoint.SetActive(false);

			if (userData.isFriend) {
				if (IsSendable()) {
					sendButton.gameObject.SetActive(true);
				} else {
					StartCoroutine("UpdateTimer");
				}
			}
		}
	}

	/// <summary>
	/// Shows the timer, then updates the remaining time once a second. When sending becomes
	/// possible it calls UpdateButton, which shows the send button, and ends.
	/// </summary>
	IEnumerator UpdateTimer() {
		timeObjectPoint.SetActive(true);

		UILabel label = timeObjectPoint.GetComponentInChildren<UILabel>();
		while (true) {
			if (IsSendable()) {
				UpdateButton();
				yield break;
			}

			label.text = TimerManager.GetVeryShortKoreanTimeString(userData.friendship_sender.GetRemainTime());
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Returns the team slot (1 to 3) using this character id, or 0. The slots are checked in
	/// order, so an id matching several slots returns the lowest.
	/// </summary>
	public int GetUsingSlot(long csn) {
		if (csn == csn_)
			return 1;
		else if (csn == slot2csn_)
			return 2;
		else if (csn == slot3csn_)
			return 3;
		else
			return 0;
	}

	/// <summary>
	/// True when the id equals the pet slot id parsed from the last response.
	/// </summary>
	public bool GetUsingPetSlot(long csn)
    {
        if (csn == slotPetcsn_)
        {
            return true;
        }
        else
        {
            return false;
        }
	}

	/// <summary>
	/// Re-enables the button and restarts the pulse tween on its first child.
	/// </summary>
	void EnableButton() {
		addButton.isEnabled = true;

		TweenScale scale = addButton.transform.GetChild(0).GetComponent<TweenScale>();
		scale.enabled = true;
	}

	/// <summary>
	/// Stops the pulse and sets the child's scale to 0.93 so the disabled button doesn't stay
	/// mid-pulse.
	/// </summary>
	void DisableButton() {
		addButton.isEnabled = false;

		TweenScale scale = addButton.transform.GetChild(0).GetComponent<TweenScale>();
		CommonUtil.SetLocalScale(scale.gameObject, 0.93f, 0.93f);
		scale.enabled = false;
	}

	[NGUIEventHandler]
	void WriteNote()
	{
		// Uses the nick shown in the label, which UpdateUI fills from userData.
		ChatWriteMessage.instance.OnShow(E_NOTE_MODE.eNM_WRITETO, nickLabel.text);
	}

	[NGUIEventHandler]
	void OnClickGuildInvite() {
		// Does nothing when no user is loaded; otherwise a confirm popup calls RequestGuildInvite
		// on OK.
		if (userData == null)
			return;

		StringBuilder sb = new StringBuilder(128);
		sb.AppendFormat(Localization.Localize("GUILD112"), userData.nick);
		PopupUI.instance.ShowOkCancel(sb.ToString(), gameObject, "RequestGuildInvite");
	}

	void RequestGuildInvite() {
		// userData is checked again because the confirm callback runs later than the click.
		if (userData == null)
			return;

		StringBuilder req = new StringBuilder(64);
		req.Append("guildinviteapply?sid=").Append(FriendManager.instance.myData.sid);
		req.Append("&invite_usn=").Append(userData.usn);
		WWWUtil.instance.Get(req.ToString(), gameObject, "onSuccessGuildInvite", "onFailGuildInvite");
	}
	/// <summary>
	/// Any success response only shows the GUILD115 popup; the response text is not read.
	/// </summary>
	void onSuccessGuildInvite(string text) {
		PopupUI.instance.ShowOk(Localization.Localize("GUILD115"), null, string.Empty);
	}

	/// <summary>
	/// Maps guild invite error codes to localized popups, formatting the target nick where the text
	/// needs it; an unlisted code is shown as the raw reason.
	/// </summary>
	void onFailGuildInvite(string reason) {
		StringBuilder sb = new StringBuilder(128);

		if (reason == "guild-not-exists") {
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), null, string.Empty);
		}
		else if ("permission-denied" == reason){
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), null, "MoveToGuildInfo");
		}
		else if ("already-joined-guild" == reason) {
			sb.AppendFormat(Localization.Localize("GUILD12"), userData.nick);
			PopupUI.instance.ShowOk(sb.ToString(), null, string.Empty);
		}
		else if ("already-invited-user" == reason) {
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_INVITE_ERROR_1"), null, string.Empty);
		}
		else if ("over-max-invite-cnt" == reason) {
			sb.AppendFormat(Localization.Localize("GUILD_INVITE_ERROR_2"), userData.nick);
			PopupUI.instance.ShowOk(sb.ToString(), null, string.Empty);
		}
		else if ("dissolution-guild" == reason) {
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, string.Empty);
		}
		else if ("guild-member-full" == reason) {
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_INVITE_ERROR_5"), null, string.Empty);
		}
		else if ("disabled-invite-option" == reason) {
			sb.AppendFormat(Localization.Localize("GUILD_INVITE_ERROR_4"), userData.nick);
			PopupUI.instance.ShowOk(sb.ToString(), null, string.Empty);
		}
		else if ("no-user" == reason) {
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_INVITE_ERROR_3"), null, string.Empty);
		}
		else {
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
}
