using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a battle level: it shows the level's map, creates the player's party (or the two PvP
/// squads) at the start point, builds the monsters the round data asks for, and tells the level
/// manager when a level starts and is complete (OnLoadLevelStart, OnLoadLevelComplete).
/// A character is a root object (Unit, CharacterController, tagged Player, Enemy, Pet or left for
/// monsters) holding its AI prefab ("ai/ai/NAME_AI.prefab"), whose animation controller brings
/// in the model ("monster/NAME.prefab").
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public static LevelLoader instance;

	// Set when the party is built (not a scene reference).
	[HideInInspector]
	public GameObject myPlayer;
	/// <summary>The monster built for a gift box of the round data.</summary>
	public int giftBoxId;
	/// <summary>Spacing of the party members and squad members around their start point.</summary>
	public float partySpacing = 1.5f;

	private GameObject map_;
	private readonly List<GameObject> myTeam_ = new List<GameObject>();
	// A replay in place (LevelManager.Restart) fights with a new party, as the battle's characters were discarded (SharedData.Reset).
	private bool restarted_;

	void Awake()
	{
		instance = this;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.LEVEL_OnRestart, gameObject, "OnLevelRestart");
	}

	void OnLevelRestart(CustomEventObj evt)
	{
		restarted_ = true;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	#region level
	/// <summary>
	/// Loads the level named level (step names the part of its map to show; startpoint is the
	/// door the party enters by, -1 for StartPoint) and reports to receiver. The load finishes on
	/// the next frames, once the caller has made the level current.
	/// </summary>
	public void LoadLevel(string level, string step, int startpoint, GameObject receiver)
	{
		StartCoroutine(Load(level, step, receiver));
	}

	IEnumerator Load(string level, string step, GameObject receiver)
	{
		yield return null;
		ShowMap(level, step);
		bool partyMade = false;
		// The level manager empties its tag partners as a level starts: the party's are handed on again.
		AI[] partners = (AI[])LevelManager.instance.GetDeckPlayerAIList().Clone();
		receiver.SendMessage("OnLoadLevelStart", SendMessageOptions.DontRequireReceiver);
		if (SharedData.isGuildOccupy)
		{
			if (myTeam_.Count == 0)
			{
				CreatePlayerForGuildOccupy(true);
				CreatePlayerForGuildOccupy(false);
			}
		}
		else if (SharedData.IsPvPMode())
		{
			if (myTeam_.Count == 0)
			{
				CreatePlayersForPvPNew(true);
				CreatePlayersForPvPNew(false);
			}
		}
		else if (myPlayer == null || restarted_)
		{
			if (restarted_)
				DropParty(partners);
			CreateParty();
			partyMade = true;
		}
		else
		{
			PlaceAtStart(myPlayer, 0);
			for (int i = 0; i < partners.Length; ++i)
				if (partners[i] != null)
					LevelManager.instance.SetDeckPlayerAI(i, partners[i]);
		}
		yield return null;
		// The tag partners of a new party wait hidden, once they have started (their managers made).
		if (partyMade)
			foreach (AI deck in LevelManager.instance.GetDeckPlayerAIList())
				if (deck != null)
					deck.cachedRootGameObject.SetActive(false);
		receiver.SendMessage("OnLoadLevelComplete", SendMessageOptions.DontRequireReceiver);
		// The played character of a new party shows its skill buttons: AI.Start shows them only for
		// one that is no summon, and a stage's party is summoned (PvE modes show none).
		AI played = LevelManager.instance.GetMyPlayerAI();
		if (partyMade && played != null && played.summonType != SummonType.None && !SharedData.IsPvEMode())
			played.ChangeSkillIcon();
	}

	/// <summary>
	/// The map is an object of the scene named after the level (else one is made from
	/// "map/LEVEL.prefab"); other levels' maps are hidden, and of its children named after steps
	/// only step's is shown.
	/// </summary>
	void ShowMap(string level, string step)
	{
		if (string.IsNullOrEmpty(level))
			return;
		GameObject map = GameObject.Find(level);
		if (map == null && map_ != null && map_.name == level)
			map = map_;
		if (map == null)
		{
			GameObject prefab = AssetBundleLoader.Load<GameObject>("map/" + level + ".prefab");
			if (prefab != null)
			{
				map = Instantiate(prefab) as GameObject;
				map.name = level;
			}
		}
		if (map_ != null && map_ != map)
			map_.SetActive(false);
		map_ = map;
		if (map == null)
			return;
		map.SetActive(true);
		if (string.IsNullOrEmpty(step))
			return;
		Transform shown = map.transform.Find(step);
		if (shown == null)
			return;
		foreach (Transform child in map.transform)
			if (child.name.StartsWith("step"))
				child.gameObject.SetActive(child == shown);
		shown.gameObject.SetActive(true);
	}

	Vector3 StartPosition(int index)
	{
		Vector3 pos = LevelManager.instance.GetStartPointPosition();
		if (index == 0)
			return pos;
		GameObject start = LevelManager.instance.GetStartPoint();
		Quaternion rot = start != null ? start.transform.rotation : Quaternion.identity;
		return pos + rot * new Vector3(index % 2 == 1 ? -partySpacing : partySpacing, 0f, -partySpacing * ((index + 1) / 2));
	}

	void PlaceAtStart(GameObject character, int index)
	{
		Vector3 pos = StartPosition(index);
		UnityEngine.NavMeshAgent agent = character.GetComponent<UnityEngine.NavMeshAgent>();
		if (agent != null)
			agent.Warp(pos);
		character.transform.position = pos;
		GameObject start = LevelManager.instance.GetStartPoint();
		if (start != null)
			character.transform.rotation = start.transform.rotation;
	}
	#endregion

	#region players
	/// <summary>
	/// The party of a stage: the playing character (SharedData.myCsn), the two tag partners
	/// (SharedData.slot, hidden until tagged in) and the pet.
	/// </summary>
	void CreateParty()
	{
		// A raid fights with the stage's raid team (its deck), not the lobby's team.
		bool raid = SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid;
		// A costume or skill preview plays the shared preview character alone, under the preview csn.
		if (SharedData.GetGameMode() == GameMode.Preview)
		{
			CharacterData shown = FriendManager.instance.CostumeCharacterData;
			GameObject go = CreateCharacter(shown.character, CommonConst.CostumePreviewCsn, shown.level, shown.skinIdx, "Player", 0, CharacterType.Player);
			// No summon of a party: it casts only as its skill buttons are touched (no auto battle).
			go.GetComponent<Unit>().AI.summonType = SummonType.None;
			PlaceAtStart(go, 0);
			AttachNavMeshAgent(go, go.GetComponent<Unit>().AI.AutoObstacleAvoidanceType);
			myPlayer = go;
			LevelManager.instance.AddMyAI(go.GetComponent<Unit>().AI);
			myTeam_.Add(go);
			return;
		}
		AI main = CreatePlayer(FriendManager.instance.GetMyCharacterData(raid ? SharedData.GetBossRaidDeckCSN(0) : SharedData.myCsn), 0, "Player", true);
		if (main == null)
			return;
		myPlayer = main.cachedRootGameObject;
		LevelManager.instance.SetMyPlayerAI(main);
		LevelManager.instance.AddMyAI(main);
		myTeam_.Add(myPlayer);

		for (int i = 0; i < SharedData.slot.Length; ++i)
		{
			long csn = raid ? SharedData.GetBossRaidDeckCSN(i + 1) : SharedData.slot[i].get();
			if (csn <= 0)
				continue;
			AI deck = CreatePlayer(FriendManager.instance.GetMyCharacterData(csn), i + 1, "Player", true);
			if (deck == null)
				continue;
			LevelManager.instance.SetDeckPlayerAI(i, deck, true);
			LevelUIManager.instance.AddTagButton(i, deck.characterId, csn, true);
		}

		long petCsn = raid ? SharedData.GetBossRaidDeckPetCSN(SharedData.stageIndex) : SharedData.myPetCsn;
		PetData pet = petCsn > 0 ? FriendManager.instance.GetMyPetData(petCsn) : null;
		if (pet != null)
		{
			AI petAI = CreatePlayer(pet, 3, "Pet", true);
			if (petAI != null)
			{
				LevelManager.instance.SetPetAI(petAI);
				LevelManager.instance.AddMyPetAI(petAI);
			}
		}
	}

	/// <summary>
	/// The last run's party (the playing character, its tag partners and pet), dropped for a new one
	/// of the same members: SharedData.Reset emptied the battle's slots.
	/// </summary>
	void DropParty(AI[] decks)
	{
		restarted_ = false;
		for (int i = 0; i < decks.Length && i < SharedData.slot.Length; ++i)
			if (decks[i] != null)
			{
				SharedData.slot[i].set(decks[i].csn);
				Destroy(decks[i].cachedRootGameObject);
			}
		AI pet = LevelManager.instance.GetPetAI();
		if (pet != null)
		{
			SharedData.myPetCsn = pet.csn;
			Destroy(pet.cachedRootGameObject);
		}
		myTeam_.Add(myPlayer);
		foreach (GameObject go in myTeam_)
			Destroy(go);
		myTeam_.Clear();
		myPlayer = null;
	}

	/// <summary>A character of the player's side (or of the enemy's in PvP) at its start place.</summary>
	AI CreatePlayer(CharacterData data, int index, string tag, bool mine)
	{
		if (data == null)
			return null;
		GameObject go = CreateCharacter(data.character, data.csn, data.level, data.skinIdx, tag, index, CharacterType.Player);
		PlaceAtStart(go, index);
		go.SetActive(true);
		AI ai = go.GetComponent<Unit>().AI;
		AttachNavMeshAgent(go, ai.AutoObstacleAvoidanceType);
		return ai;
	}

	/// <summary>
	/// The next squad of three (by SharedData.PvPRound) of the player's side (my) or the enemy's,
	/// with its pet, handed to the level manager.
	/// </summary>
	public void CreatePlayersForPvPNew(bool my)
	{
		if (my)
			SharedData.IsMyPvPLoading = true;
		else
			SharedData.isEnemyPvPLoading = true;
		// The grand arena plays its stored squads round by round: the player's from the arena slots,
		// the opponent's from its character list.
		bool arena = SharedData.pvpMode == PVP_Mode.GrandArena;
		List<TORRALOR.TorraLorLong> slots = arena ? new List<TORRALOR.TorraLorLong>(SharedData.myArenaSlot) : my ? SharedData.GetMyPvPSlotList() : SharedData.GetEnemyPvPSlotList();
		int first = ((arena ? SharedData.arenaRound : SharedData.PvPRound) % 3) * 3;
		for (int i = 0; i < 3 && first + i < slots.Count; ++i)
		{
			long csn = slots[first + i].get();
			List<CharacterData> enemies = FriendManager.instance.enemyData.character_list;
			CharacterData data = arena && !my ? (first + i < enemies.Count ? enemies[first + i] : null) : my ? SharedData.GetInGameCharacter(csn) ?? FriendManager.instance.GetMyCharacterData(csn) : SharedData.GetInGameEnemy(csn);
			AI ai = CreateSquadMember(data, i, my);
			if (ai == null)
				continue;
			if (my)
			{
				LevelManager.instance.AddMyPvPAI(ai);
				if (myPlayer == null || i == 0)
				{
					myPlayer = ai.cachedRootGameObject;
					LevelManager.instance.SetMyPlayerAI(ai);
				}
			}
			else
			{
				LevelManager.instance.AddEnemyPvPAI(ai);
			}
		}
		List<TORRALOR.TorraLorLong> pets = my ? SharedData.GetMyPetPvPSlotList() : SharedData.GetEnemyPetPvPSlotList();
		int round = SharedData.PvPRound % 3;
		if (round < pets.Count && pets[round].get() > 0)
		{
			PetData pet = SharedData.GetInGamePet(pets[round].get());
			AI petAI = pet != null ? CreateSquadMember(pet, 3, my) : null;
			if (petAI != null)
			{
				if (my)
					LevelManager.instance.AddMyPvPPetAI(petAI);
				else
					LevelManager.instance.AddEnemyPvPPetAI(petAI);
			}
		}
		if (my)
			SharedData.IsMyPvPLoading = false;
		else
			SharedData.isEnemyPvPLoading = false;
	}

	/// <summary>The guild war's teams: the player's whole team (the first five fight), or the next enemy team.</summary>
	public void CreatePlayerForGuildOccupy(bool my)
	{
		if (!my)
		{
			CreatePlayersForPvPNew(false);
			return;
		}
		SharedData.IsMyPvPLoading = true;
		int index = 0;
		foreach (KeyValuePair<int, CharacterData> pair in SharedData.m_BattleFieldTeamDeck)
		{
			AI ai = CreateSquadMember(pair.Value, index, true);
			if (ai == null)
				continue;
			if (index >= 5)
				ai.cachedRootGameObject.SetActive(false);
			LevelManager.instance.AddMyPvPAI(ai);
			if (index == 0)
			{
				myPlayer = ai.cachedRootGameObject;
				LevelManager.instance.SetMyPlayerAI(ai);
			}
			++index;
		}
		if (SharedData.m_BattleFieldMyPet != null)
		{
			AI petAI = CreateSquadMember(SharedData.m_BattleFieldMyPet, 5, true);
			if (petAI != null)
				LevelManager.instance.AddMyPvPPetAI(petAI);
		}
		SharedData.IsMyPvPLoading = false;
	}

	/// <summary>A PvP fighter at its side's numbered start point (StartPoint00.. for the player, from 05 for the enemy).</summary>
	AI CreateSquadMember(CharacterData data, int index, bool my)
	{
		if (data == null)
			return null;
		string tag = data is PetData ? "Pet" : my ? "Player" : "Enemy";
		GameObject go = CreateCharacter(data.character, data.csn, data.level, data.skinIdx, tag, index, CharacterType.Player);
		GameObject point = LevelManager.instance.GetStartPointWithSlot(my ? index : index + 5);
		if (point != null)
		{
			go.transform.position = point.transform.position;
			go.transform.rotation = point.transform.rotation;
		}
		else
		{
			Vector3 pos = StartPosition(index);
			go.transform.position = my ? pos : pos + new Vector3(0f, 0f, 10f);
			go.transform.rotation = my ? Quaternion.identity : Quaternion.Euler(0f, 180f, 0f);
		}
		go.SetActive(true);
		AI ai = go.GetComponent<Unit>().AI;
		AttachNavMeshAgent(go, ai.AutoObstacleAvoidanceType);
		if (my)
			myTeam_.Add(go);
		return ai;
	}
	#endregion

	#region monsters
	/// <summary>A monster of the round data at a regen point (inactive when not cache).</summary>
	public GameObject CreateMob(int mob, int level, GameObject regenPoint, int aiMask, bool cache)
	{
		GameObject go = CreateCharacter(mob, 0, level, 0, "Untagged", -1, CharacterType.Monster);
		if (regenPoint != null)
		{
			go.transform.position = regenPoint.transform.position;
			go.transform.rotation = regenPoint.transform.rotation;
			CommonUtil.SetLocalRotationXZ(go, 0, 0);
		}
		go.SetActive(true);
		AI ai = go.GetComponent<Unit>().AI;
		ai.AddMask(aiMask);
		if (regenPoint != null)
			ai.mobRegenPoint = regenPoint.transform.position;
		if (!CharacterDataManager.IsBox(mob) && !ai.IsStatic())
			AttachNavMeshAgent(go, ai.AutoObstacleAvoidanceType);
		return go;
	}

	/// <summary>A monster that first plays a scene animation (aniName) at the regen point.</summary>
	public GameObject CreateAniMob(MobRegenData regenData, GameObject regenPoint, string aniName)
	{
		GameObject go = new GameObject(CharacterDataManager.GetCharacterPrefabName(regenData.mob) + "_ani");
		if (regenPoint != null)
		{
			go.transform.position = regenPoint.transform.position;
			go.transform.rotation = regenPoint.transform.rotation;
		}
		SceneAniCharacter ani = go.AddComponent<SceneAniCharacter>();
		ani.SetData(regenData.mob, aniName, regenData.scale);
		return go;
	}

	/// <summary>A gift box dropped onto the ground under the regen point.</summary>
	public GameObject CreateBox(GameObject regenPoint)
	{
		GameObject go = CreateMob(giftBoxId, 1, regenPoint, 0, false);
		Vector3 above = go.transform.position;
		above.y = 100f;
		RaycastHit hit;
		if (Physics.Raycast(above, Vector3.down, out hit, Mathf.Infinity, 512))
			go.transform.position = hit.point;
		return go;
	}

	/// <summary>A monster carried by another (a rider, a turret) at one of its dummies.</summary>
	public AI AttachMob(int mobId, AI owner, Transform target)
	{
		if (target == null)
			return null;
		GameObject go = CreateCharacter(mobId, 0, owner.status != null ? owner.status.level : 1, 0, "Untagged", -1, CharacterType.Monster);
		go.transform.parent = target;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.SetActive(true);
		AI ai = go.GetComponent<Unit>().AI;
		return ai;
	}
	#endregion

	#region character
	/// <summary>
	/// The root of a character (awake, with its model): the AI prefab of the character table under
	/// a root named after its model. An AI prefab without an AI of its own gets the default parts (AI with
	/// default data, skills, animation, effects and sound).
	/// </summary>
	GameObject CreateCharacter(int characterId, long csn, int level, int skinIdx, string tag, int partyIndex, CharacterType type)
	{
		string name = CharacterDataManager.GetCharacterPrefabName(characterId);
		if (skinIdx > 0 && CharacterDataManager.GetCharacterController(skinIdx))
			name = CharacterDataManager.GetCharacterSkinPrefabName(characterId, skinIdx);
		GameObject root = new GameObject(name);
		root.SetActive(false);
		root.tag = tag;
		root.transform.parent = LevelManager.instance != null && type == CharacterType.Monster ? LevelManager.instance.mobBase.transform : null;
		CommonUtil.GetUint(root);
		CommonUtil.AddCharacterController(root);

		GameObject prefab = level > 0 && type == CharacterType.Player
			? CharacterDataManager.GetSkillUnlockControllerPrefab(characterId, level)
			: CharacterDataManager.GetCharacterPrefab(characterId);
		GameObject aiObj = prefab != null ? Instantiate(prefab, root.transform) as GameObject : new GameObject(name + "_AI");
		aiObj.transform.parent = root.transform;
		aiObj.transform.localPosition = Vector3.zero;
		aiObj.transform.localRotation = Quaternion.identity;

		AI ai = aiObj.GetComponentInChildren<AI>(true);
		if (ai == null)
		{
			ai = aiObj.AddComponent<AI>();
			ai.data = new AIData();
			aiObj.AddComponent<SkillManager>();
			aiObj.AddComponent<EffectController>();
			aiObj.AddComponent<SoundController>();
			aiObj.AddComponent<AudioSource>();
			aiObj.AddComponent<AnimationController>();
		}
		ai.characterId = characterId;
		ai.csn = csn;
		ai.partyIndex = partyIndex;
		ai.CharType = type;
		CharacterDataManager.GetStatusData(csn, characterId, Mathf.Max(level, 1), type, ref ai.status);

		// The model is attached to the awake character: the controller finds the model's
		// Animation among active objects only.
		root.SetActive(true);
		AnimationController aniCtrl = aiObj.GetComponentInChildren<AnimationController>(true);
		if (aniCtrl != null)
			aniCtrl.AttachModel(root.name, name, -1);
		return root;
	}

	/// <summary>Lets a character walk the navigation mesh (with obstacle avoidance when asked).</summary>
	public static void AttachNavMeshAgent(GameObject go, bool autoObstacleAvoidance)
	{
		if (go == null)
			return;
		UnityEngine.NavMeshAgent agent = CommonUtil.GetNavMeshAgent(go);
		agent.obstacleAvoidanceType = autoObstacleAvoidance ? ObstacleAvoidanceType.HighQualityObstacleAvoidance : ObstacleAvoidanceType.NoObstacleAvoidance;
	}

	/// <summary>The height of a model: the top of its renderers above its feet, 2 when it has none.</summary>
	public static float GetHeight(GameObject go)
	{
		if (go == null)
			return 0f;
		float top = float.MinValue;
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
			top = Mathf.Max(top, r.bounds.max.y);
		return top == float.MinValue ? 2f : Mathf.Max(top - go.transform.position.y, 0f);
	}
	#endregion
}
