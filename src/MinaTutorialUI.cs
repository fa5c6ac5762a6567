/*
 * Drives a step-by-step tutorial overlay from a JSON table and walks the player through it. On the
 * first Show, LoadData reads the table into a Hashtable keyed by step number. Each Show then locks
 * input on every other UI camera, picks a layout (bubble, return panel, or text with optional
 * character, page, arrow and description), and notifies a listener object through SendMessage. A
 * click, a short rightward drag or an optional timer calls Next, which either chains into the
 * step's next entry or hides the overlay and restores input. Update moves the arrows each frame
 * from stored viewport positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/tutorial/MinaTutorialUI")]
public class MinaTutorialUI : MonoBehaviour
{
	public UICamera rootCamera;
	public GameObject textObject;
	public GameObject[] characterObject;
	public GameObject returnMinaObject;
    public GameObject[] descPageObject;
    public GameObject customObject;

	public GameObject descObject;
	public UISprite fringerSprite;
	public UILabel textLabel;

	public ArrowUI arrow;
	public UIButton arrowButton;

    public ArrowUI arrowSkill;

	/// <summary>
	/// Set when the static instance getter builds the prefab, and cleared in OnDestroy so the next
	/// access builds a fresh copy.
	/// </summary>
	static MinaTutorialUI instance_;
	int currentStep_;
	GameObject eventListener_;
	Vector3 arrowPosition_;
	bool arrowPositionAssigned_;

	bool isTooltip_;
	/// <summary>
	/// UI cameras whose collision EnableCollision(false) turned off, kept so that
	/// EnableCollision(true) re-enables only those cameras.
	/// </summary>
	List<UICamera> cameraList_ = new List<UICamera>();
	Hashtable dataTable_ = new Hashtable();
    /// <summary>
    /// Updated only by steps whose reward is above zero, so it keeps the last positive reward seen.
    /// </summary>
    int rewardItem_;

    Vector3 arrowSkillPosition_;
    bool arrowSkillPositionAssigned_;

    /// <summary>
    /// When set, IsPlaying reports true even if the overlay is inactive or no camera is locked.
    /// </summary>
    bool isNotCameraPalyingStep;

	void OnDestroy()
	{
		instance_ = null;
	}

	/// <summary>
	/// Parses the table only once, because a non-empty table returns at once. A step without a
	/// "next" property gets step + 1 at the object's closing token, so the order of properties in
	/// the JSON does not matter. A repeated step number makes Hashtable.Add throw.
	/// </summary>
	void LoadData()
	{
		if(dataTable_.Count != 0) {
			return;
		}

		bool hasNext = false;
		MinaTutorialData data = null;

        TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/minaTutorialData.txt");
		JsonReader reader = new JsonReader(asset.text);
		while(reader.Read()) {
			if(JsonUtil.IsObjectStartToken(reader)) {
				data = new MinaTutorialData();
				hasNext = false;
			}
			else if(JsonUtil.IsObjectEndToken(reader)) {
				if(!hasNext) {
					data.next = data.step + 1;
				}
				dataTable_.Add(data.step, data);
			}
			else if(JsonUtil.IsPropertyToken(reader)) {
				if(JsonUtil.IsPropertyName(reader, "step")) {
					data.step      = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "action")) {
					// An action string that matches none of these cases leaves the action at the
					// value MinaTutorialData gives it.
					if(JsonUtil.GetValue(reader) == "move") {
						data.action = TUTORIAL_TYPE.MOVE;
					}
					else if(JsonUtil.GetValue(reader) == "attack") {
						data.action = TUTORIAL_TYPE.ATTACK;
					}
					else if(JsonUtil.GetValue(reader) == "box") {
						data.action = TUTORIAL_TYPE.ATTACK_BOX;
					}
					else if(JsonUtil.GetValue(reader) == "skill") {
						data.action = TUTORIAL_TYPE.SKILL;
					}
					else if(JsonUtil.GetValue(reader) == "skip") {
						data.action = TUTORIAL_TYPE.SKIP;
					}
					else if(JsonUtil.GetValue(reader) == "tag") {
						data.action = TUTORIAL_TYPE.TAG;
					}
					else if(JsonUtil.GetValue(reader) == "explanation") {
						data.action = TUTORIAL_TYPE.EXP;
					}
                    else if (JsonUtil.GetValue(reader) == "change")
                    {
                        data.action = TUTORIAL_TYPE.CHANGE;
                    }
				}
				else if(JsonUtil.IsPropertyName(reader, "text")) {
					data.text      = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "target")) {
					// Two numbers are taken as a local UI position; a third number marks a world
					// point, which Show projects through Camera.main. Any target switches the
					// arrow on.
					float[] value = CommonUtil.ParseStrToFloatArray(",", JsonUtil.GetValue(reader));
					data.target.x  = value[0];
					data.target.y  = value[1];
					if(value.Length > 2) {
						data.target.z  = value[2];
						data.is2DCoord = false;
					}
					else {
						data.is2DCoord = true;
					}
					data.showArrow = true;
				}
				else if(JsonUtil.IsPropertyName(reader, "scale")) {
					// Only x and y are read; having any scale turns the step into a box-arrow
					// step.
					float[] value = CommonUtil.ParseStrToFloatArray(",", JsonUtil.GetValue(reader));
					data.scale.x  = value[0];
					data.scale.y  = value[1];
					data.showBoxArrow = true;
				}
				else if(JsonUtil.IsPropertyName(reader, "next")) {
					data.next      = JsonUtil.GetValueInt(reader);
					hasNext        = true;
				}
				else if(JsonUtil.IsPropertyName(reader, "dir")) {
					data.dir       = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "delay")) {
					data.delay     = JsonUtil.GetValueFloat(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "character")) {
					data.character = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "returnmina")) {
					data.returnMina = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "desc")) {
					data.desc       = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "bubble")) {
					data.bubble     = JsonUtil.GetValue(reader);
				}
                else if (JsonUtil.IsPropertyName(reader, "reward"))
                {
                    data.reward = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "textPosY"))
                {
                    data.textPosY = JsonUtil.GetValueFloat(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "page"))
                {
                    data.descPage = JsonUtil.GetValueInt(reader);
                }
			}
		}
		reader.Close();
	}

	public static bool IsVisible()
	{
		if(instance_ == null) {
			return false;
		}
		// Goes through the getter, which cannot build a new object here because instance_ was
		// checked just above.
		return instance.gameObject.activeSelf;
	}

	public static MinaTutorialUI instance
	{
		get {
			// Lazy creation: the first access from any static method loads and instantiates the
			// prefab.
			if(null == instance_) {
                GameObject resource = AssetBundleLoader.Load<GameObject>("ui/MinaTutorialUI.prefab");
                GameObject go = Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
				instance_ = go.GetComponent<MinaTutorialUI>();
			}
			return instance_;
		}
	}

	/// <summary>
	/// Returns true when the flag is set; otherwise only while the overlay is active and at least
	/// one camera was locked by EnableCollision(false).
	/// </summary>
	public static bool IsPlaying()
	{
		if(instance_ == null) {
			return false;
		}

        if (instance.isNotCameraPalyingStep)
        {
            return true;
        }

		if(!instance.gameObject.activeSelf) {
			return false;
		}

		return instance.cameraList_.Count != 0;
	}

    /// <summary>
    /// Reaching the instance through the getter builds the overlay if it does not exist yet.
    /// </summary>
    public static void SetIsNotCameraPalyingStep(bool isPlay)
    {
        instance.isNotCameraPalyingStep = isPlay;
    }
    
	public static void InputLock()
	{
		instance.EnableCollision(false);
	}


	/// <summary>
	/// Needs the step to exist in the table, since the cast result is used without a null check.
	/// </summary>
	public static void Show(int step, GameObject eventListener = null)
	{
		instance.currentStep_ = step;
		// A null argument keeps the earlier listener, so Next can chain steps with the same
		// receiver.
		if(instance.eventListener_ == null || eventListener != null) {
			instance.eventListener_ = eventListener;
		}

		instance.LoadData();
		instance.EnableCollision(false);
		instance.gameObject.SetActive(true);

		// Cleared so Update stops moving the arrow unless this step sets a world target again.
		instance.arrowPositionAssigned_ = false;
        instance.customObject.SetActive(false);
		instance.descObject.SetActive(false);

        for (int i = 0; i < instance.descPageObject.Length; ++i)
        {
            instance.descPageObject[i].SetActive(false);
        }

		// isTooltip_ marks steps that HideDesc must leave open; a bubble step or a description
		// without an arrow sets it again.
		instance.isTooltip_             = false;
		TooltipUI.Hide();

		MinaTutorialData data = instance.dataTable_[step] as MinaTutorialData;
		// Layout order: a bubble wins over everything, then a return panel, then the text,
		// character, page, arrow and description parts, which can be combined.
		if(!string.IsNullOrEmpty(data.bubble)) {
			instance.textObject.SetActive(false);
			instance.arrow.gameObject.SetActive(false);
			instance.isTooltip_ = true;

			TooltipUI.ShowBubble(data.bubble, Vector3.one);
		}
		else {
			if(!string.IsNullOrEmpty(data.returnMina)) {
                instance.returnMinaObject.SetActive(true);
                instance.textObject.SetActive(false);
                instance.arrow.gameObject.SetActive(false);

                // The panel gets true when the value contains "start", for example "start_1", and
                // false for any other value.
                instance.returnMinaObject.GetComponent<ReturnMinaObj>().SetData(data.returnMina.Contains("start"));
			}
			else {
                instance.returnMinaObject.SetActive(false);

				if(!string.IsNullOrEmpty(data.text)) {
					instance.textObject.SetActive(true);
                    instance.arrow.gameObject.SetActive(false);
                    instance.textLabel.text = CommonUtil.SetTutorialDescText(data.text);
				}
				else {
					instance.textObject.SetActive(false);
				}

                
                if (!string.IsNullOrEmpty(data.character))
                {
                    instance.arrow.gameObject.SetActive(false);
                    for (int i = 0; i < instance.characterObject.Length; ++i)
                    {
                        instance.characterObject[i].SetActive(false);
                    }

                    // The character value is used as an index into characterObject, so "2" turns
                    // on the third object; text that is not a number makes int.Parse throw.
                    instance.characterObject[int.Parse(data.character)].SetActive(true);
                }

                if (data.descPage > -1)
                {
                    instance.arrow.gameObject.SetActive(false);
                    instance.descPageObject[data.descPage].SetActive(true);
                }

                
                if (data.showArrow)
                {
                    // arrow position
                    if (!data.is2DCoord)
                    {
                        // Stores the viewport coordinates; Update maps them through rootCamera on
                        // each frame, so the arrow follows the projected point.
                        Vector3 viewportPos = Camera.main.WorldToViewportPoint(data.target);
                        SetArrowPosition(viewportPos);
                    }
                    else
                    {
                        instance.arrow.gameObject.transform.localPosition = data.target;
                    }

                    // arrow show
                    if (string.IsNullOrEmpty(data.text)) {
						instance.arrowButton.isEnabled = true;
						instance.arrow.Show(true, false, false);
                    }
                    else
                    {
						instance.arrow.Show(true, true, data.showBoxArrow);
						instance.arrowButton.isEnabled = !data.showBoxArrow;
						if(data.showBoxArrow) {
							instance.arrow.SetBox(data.scale);
						}
                    }
                }
                else
                {
                    instance.arrow.gameObject.SetActive(false);
                }

                
                if (!string.IsNullOrEmpty(data.desc))
                {
                    instance.descObject.SetActive(true);
                    UILabel label = instance.descObject.GetComponentInChildren<UILabel>();
                    label.text = data.desc;

                    UISprite sprite = instance.descObject.GetComponentInChildren<UISprite>();
                    // Widens the background to the printed label width plus 30, so a label 200
                    // units wide gets a scale of 230.
                    CommonUtil.SetLocalScaleX(sprite.gameObject, label.printedSize.x + 30);

                    // With no arrow to press, input comes back to the other cameras so the player
                    // can act. isTooltip_ then keeps HideDesc from closing the overlay.
                    if (!data.showArrow)
                    {
                        instance.EnableCollision(true);
                        instance.isTooltip_ = true;
                    }
                }
			}
		}

		if(null != instance.eventListener_) {
			instance.eventListener_.SendMessage("OnStepStart", data, SendMessageOptions.DontRequireReceiver);
		}

		if(0 < data.delay) {
			// Started by name so that OnClick and OnDrag can stop it with
			// StopCoroutine("DelayRoutine").
			instance.StartCoroutine("DelayRoutine", data.delay);
		}
        if (data.reward > 0)
        {
            instance.rewardItem_ = data.reward;
        }

        if (instance.textObject != null)
        {
			// Runs on every step, so a step without textPosY gets whatever default value the data
			// object holds.
			CommonUtil.SetLocalPositionY(instance.textObject, data.textPosY);
        }

	}

	public static void Hide()
	{
		if(null == instance_) {
			return;
		}

		// Restores input before deactivating; deactivating alone would leave the other UI cameras
		// locked.
		instance.EnableCollision(true);
		instance.gameObject.SetActive(false);
	}

	public static void HideDesc()
	{
		if(null == instance_) {
			return;
		}

		// Only closes a description shown beside an arrow; tooltip-style steps and hidden
		// descriptions are left as they are.
		if(instance.isTooltip_) {
			return;
		}

		if(!instance.descObject.activeSelf) {
			return;
		}

		instance.EnableCollision(true);
		instance.gameObject.SetActive(false);
	}

	public static void SetArrowPosition(Vector3 viewportPos)
	{
		instance.arrowPositionAssigned_ = true;
		instance.arrowPosition_ = viewportPos;
	}

	/// <summary>
	/// Does the same as SetArrowPosition: the arrow follows this viewport point from the next
	/// Update on.
	/// </summary>
	public static void SetDragArrowPosition(Vector3 viewportPos)
	{
		instance.arrowPositionAssigned_ = true;
		instance.arrowPosition_ = viewportPos;
	}

	/// <summary>
	/// Shows only the arrow and hides the text, return panel and custom page. The position is a
	/// viewport point, not a world point.
	/// </summary>
	public static void ShowArrow(Vector3 pos)
	{

		instance.gameObject.SetActive(true);
		instance.returnMinaObject.SetActive(false);
		instance.textObject.SetActive(false);
		instance.arrow.gameObject.SetActive(true);
        instance.customObject.SetActive(false);

		
		SetArrowPosition(pos);
	}

    public static void ShowSkillArrow(Vector3 viewportPos)
    {
        instance.gameObject.SetActive(true);
        instance.arrowSkill.gameObject.SetActive(true);

        // Update keeps the skill arrow at this viewport point but hides it while any other
        // tutorial element is visible.
        instance.arrowSkillPositionAssigned_ = true;
        instance.arrowSkillPosition_ = viewportPos;
    }

    public static void CloseSkillArrow()
    {
        instance.arrowSkillPositionAssigned_ = false;
        instance.arrowSkill.gameObject.SetActive(false);
    }

    public static void ShowCustomPage()
    {
        instance.returnMinaObject.SetActive(false);
        instance.textObject.SetActive(false);
        instance.arrow.gameObject.SetActive(false);
        instance.customObject.SetActive(true);
    }

    /// <summary>
    /// Projects a world point through the camera passed in instead of Camera.main, then moves the
    /// main arrow there.
    /// </summary>
    public static void MoveArrowToPos(Vector3 pos, Camera camera)
    {
        Vector3 viewportPos = pos;
        viewportPos = camera.WorldToViewportPoint(viewportPos);

        SetArrowPosition(viewportPos);
    }

	/// <summary>
	/// Calls Next after the delay, as if the player had clicked.
	/// </summary>
	IEnumerator DelayRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		Next();
	}

	void Update()
	{
		if(arrowPositionAssigned_) {
			Vector3 pos = rootCamera.cachedCamera.ViewportToWorldPoint(arrowPosition_);
			// Flattened to z = 0 so the arrow stays on the UI plane whatever depth
			// ViewportToWorldPoint gives.
			pos.z = 0;
			instance.arrow.gameObject.transform.position = pos;
		}

        if (arrowSkillPositionAssigned_)
        {
            // Any other visible element hides the skill arrow for this frame; it comes back on the
            // first frame after all of them are hidden.
            if (instance.returnMinaObject.activeSelf || instance.textObject.activeSelf ||
                instance.arrow.gameObject.activeSelf || instance.descObject.activeSelf || instance.customObject.activeSelf)
            {
                instance.arrowSkill.gameObject.SetActive(false);
            }
            else
            {
                instance.arrowSkill.gameObject.SetActive(true);

                Vector3 pos = rootCamera.cachedCamera.ViewportToWorldPoint(arrowSkillPosition_);
                pos.z = 0;
                instance.arrowSkill.gameObject.transform.position = pos;
            }
        }
	}

	void OnClick()
	{
		// Stops a pending timer first so the step cannot be advanced twice.
		StopCoroutine("DelayRoutine");
		Next();

        AudioManager.PlaySFX("click_01");
	}

	void OnDrag(Vector2 delta)
	{
		// The timer is cancelled on any drag, even one that does not count as a swipe.
		StopCoroutine("DelayRoutine");

		// Only a small rightward drag counts. For example, delta (10, 2) advances, while (25, 0)
		// or (10, 6) does nothing.
		if(0 < delta.x && delta.x < 20 &&
		   -5 < delta.y && delta.y < 5) {

			Next();
            instance.arrow.gameObject.SetActive(false);

		}
	}

	/// <summary>
	/// An explanation step sends OnStepEnd and then shows data.next right away, keeping the same
	/// listener. Any other action hides every element, restores input and then sends OnStepEnd; the
	/// next field is not used.
	/// </summary>
	void Next()
	{
		MinaTutorialData data = instance.dataTable_[currentStep_] as MinaTutorialData;

		if(TUTORIAL_TYPE.EXP == data.action) {
			if(null != eventListener_) {
				eventListener_.SendMessage("OnStepEnd", data, SendMessageOptions.DontRequireReceiver);
			}
			Show(data.next, eventListener_);
		}
		else {
			EnableCollision(true);
			instance.returnMinaObject.SetActive(false);
			instance.textObject.SetActive(false);
			instance.arrow.gameObject.SetActive(false);
			instance.descObject.SetActive(false);
            instance.customObject.SetActive(false);
			gameObject.SetActive(false);


			if(null != eventListener_) {
				eventListener_.SendMessage("OnStepEnd", data, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void MoveToLobby()
	{
		// Ends the current step first, so the listener gets OnStepEnd before the scene changes.
		Next();

		LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false);

		if(LobbySceneBase.IsCurrentScene(LobbyScene.Ready)) {
			// A Ready scene still current after the switch is popped back to the scene before it.
			LobbySceneBase.instance.SwitchToPrevScene();
		}
	}

	void MoveToGameMode()
	{
		// Calls MoveToLobby, which already advanced the step, before the battle button event is
		// sent.
		MoveToLobby();

		LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false);
		Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, GNB.GNBButtonType.Battle);
	}
    
    public int GetRewardItem()
    {
        return rewardItem_;
    }

	/// <summary>
	/// Locking skips rootCamera so the tutorial itself stays clickable, and records only cameras
	/// that had collision on. Unlocking re-enables only those recorded cameras, skips ones
	/// destroyed since then, and empties the list.
	/// </summary>
	void EnableCollision(bool enable)
	{
		if(!enable) {
            UICamera[] cameraArray = GameObject.FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach(UICamera camera in cameraArray) {
				if(null == camera) {
					continue;
				}
				if(camera == rootCamera) {
					continue;
				}
				if(camera.IsCollisionEnabled()) {
					camera.EnableCollision(false);
					cameraList_.Add(camera);
				}
			}
		}
		else {
			foreach(UICamera camera in cameraList_) {
				if(null == camera) {
					continue;
				}
				camera.EnableCollision(true);
			}

			cameraList_.Clear();
		}
	}

	/// <summary>
	/// Uses the current step's text as the format string, so it must run after Show for that step;
	/// braces in the text that are not placeholders make string.Format throw.
	/// </summary>
	public static void SetTextLabelFormat(params object[] args)
	{
		MinaTutorialData data = instance.dataTable_[instance.currentStep_] as MinaTutorialData;
		instance.textLabel.text = string.Format(data.text, args);
	}

}
