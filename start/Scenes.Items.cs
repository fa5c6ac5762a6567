// The lobby's character and item screens, as the lobby scene file holds them: each screen's root
// (it registers itself with LobbySceneBase when it awakes and starts hidden), the lists' slot
// prefabs and grids, and the lobby's buttons that open them.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyItems(LobbyMainNew lobby)
	{
		// The lobby's message box starts closed (while open, a touched character slot only tells
		// the message's listener).
		lobby._message.SetActive(false);

		// The prefabs the screens load by path: an image gauge shows at least one icon.
		foreach (string prefab in new[] { "ui/CharacterInfoManage" })
			Host.RegisterPrefab(prefab, GaugeIcons);

		Spawn("EnchantMain", typeof(EnchantMain));
		Spawn("EnchantPet", typeof(EnchantPet));
		Spawn("ManageMain", typeof(ManageMain), WireManage);

		// The lobby's menu buttons, each opening its screen.
		OpenButton(lobby, "manageButton", LobbyScene.Manage);
		Spawn("DebugDump").AddComponent<UIButton>().onClick.Add(new EventDelegate(() => { foreach (GameObject r in Object.FindObjectsOfType<GameObject>()) if (r.transform.parent == null && r.name != "DebugDump" && r.name != "PopupUI" && r.name != "LobbyMainNew") Dump(r.transform, ""); }));
	}

	static void WireManage(GameObject root)
	{
		ManageMain manage = root.GetComponent<ManageMain>();
		GaugeIcons(root);
		Grid(manage.myCharacterList.gameObject, "MyCharacterSlot", out manage.myCharacterList._prefabMyCharSlot);
	}

	// A list: the grid that lays out its slots, in a scroll view, and the slot prefab it copies.
	static void Grid(GameObject list, string slotPrefab, out GameObject prefab)
	{
		list.AddComponent<UIPanel>();
		list.AddComponent<UIScrollView>();
		list.AddComponent<UICustomGrid>();
		prefab = Resources.Load<GameObject>(slotPrefab);
		GaugeIcons(prefab);
	}

	static void Dump(Transform t, string indent)
	{
		string comps = "";
		foreach (Component c in t.GetComponents<Component>()) comps += " " + c.GetType().Name;
		UILabel l = t.GetComponent<UILabel>();
		System.Console.WriteLine("DUMP " + indent + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " :" + comps + (l != null ? " = " + l.text : ""));
		for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), indent + "  ");
	}

	static void OpenButton(LobbyMainNew lobby, string name, LobbyScene scene)
	{
		GameObject go = Child(lobby.gameObject, name);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => LobbySceneBase.instance.SwitchScene(scene)));
	}
}
