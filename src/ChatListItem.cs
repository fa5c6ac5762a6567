/*
 * Builds one chat row by splitting a message into pooled child objects laid out left to right.
 * Plain text becomes labels, and "[#key:value]" tokens become a clickable ChatId for id or gid, or
 * a ChatCharacter (a highlighted label in preview) for character. CreateObject spawns every child
 * from the "chat_ui" pool at the running xOffset_, and each Add method advances xOffset_ by the
 * width it used. Set first returns the previous children through Reset, then parses, then styles
 * chatSprite as a centered line for system messages or as a balloon icon otherwise. SetMessage and
 * SetSystemMessage set isSystem_ before Set reads it.
 */
using System.Text;
using PathologicalGames;
using UnityEngine;

#region NGUI Composition Manger information

// 클래스 : ChatListItem
// 데이터 :
// UI : GameObject idPrefab
// UI : GameObject labelPrefab
// UI : GameObject characterPrefab
// UI : UISprite chatSprite

#endregion

[AddComponentMenu("Script/UI/chat/ChatListItem")]
public class ChatListItem : MonoBehaviour
{
    public GameObject	idPrefab;				// ID프리팹
    public GameObject	labelPrefab;			// 라벨 프리팹
    public GameObject	characterPrefab;		// 캐릭터 프리팹
    public UISprite		chatSprite;				// 채팅 스프라이트
    public BoxCollider2D _collider;

    /// <summary>
    /// This is the running x position for the next spawned child; Reset sets it back to 0.
    /// </summary>
    private float xOffset_;				// offset x 값
    private bool isSystem_;             // 시스템 메세지인지 여부
    /// <summary>
    /// In preview mode, IDs are not clickable, labels are clamped to one line and characters render
    /// as text.
    /// </summary>
    public bool isPreview = false;      // 새 채팅 미리보기용?

    private void Awake()
    {
        chatSprite.gameObject.SetActive(false);
    }

    public void SetMessage(long usn, string msg)
    {
        isSystem_ = false;
        // Plain messages have no image URL or thumbnail to pass to IDs.
        Set(usn, msg, "", 0);
    }

    void OnDestroy()
    {
        Reset();
    }

    void Set(long usn, string msg, string a_imgURL, int a_thumbnail)
    {
        // Previous children must go back to the pool before the new layout starts at x 0.
        this.Reset();

        // For "Hi [#id:Bob] !" this produces the label "Hi ", the keyword "id:Bob" and the label "
        // !". An empty msg adds no children but still gets the sprite styling below.
        for(int startIndex = 0; startIndex < msg.Length;)
        {
            int idx = msg.IndexOf("[#", startIndex);

            // When no token remains, the rest of the text becomes one label.
            if(idx == -1)
            {
                AddLabel(msg.Substring(startIndex));
                break;
            }

            if (startIndex != idx)
            {
                AddLabel(msg.Substring(startIndex, idx - startIndex));
            }

            var lastIdx = msg.IndexOf("]", idx);
            // An "[#" without a closing bracket is emitted as plain text through to the end.
            if (lastIdx == -1)
            {
                AddLabel(msg.Substring(idx));
                break;
            }

            var keyword = msg.Substring(idx + 2, lastIdx-idx-2);
            // Malformed or unknown keywords are put back as literal "[#...]" text.
            if(!ParseKeyword(usn, keyword, a_imgURL, a_thumbnail))
            {
                AddLabel("[#" + keyword + "]");
            }

            startIndex = lastIdx + 1;
        }

        if (isSystem_ && !isPreview)
        {
            // NGUI 버전에 따라 plus String 부분에서 특수문자 버그가 발생한다.(릴리즈 apk시에만 발생)
            // 여기서는 str 말고 NGUI에서 메쏘드 호출하는 식으로 해서 reousrces.assets에 txt가 들어가지 않도록 수정함
            var b = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
            // The bounds of all children give the row width, and half of it centers the line.
            var shiftRight = b.size.x;
            var xOffset = shiftRight / 2;

            chatSprite.gameObject.SetActive(true);
            chatSprite.width = 748;
            chatSprite.height = 30;
            chatSprite.spriteName = SpriteDefine._SPRITE_LINE_CHAT_;

            Vector3 src;
            src = chatSprite.transform.localPosition;
            // The sprite moves left by half its width minus half the content width; with content
            // 200 wide, it moves by 374 - 100 = 274.
            src.x -= chatSprite.width / 2 - CommonUtil.RoundToInt(xOffset);
            chatSprite.transform.localPosition = src;
            chatSprite.type = UIBasicSprite.Type.Sliced;

            // 시스템 메세지 처리
            if (null != _collider)
            {
                src = _collider.center;
                // The collider is shifted by the same amount so that it stays over the line
                // sprite.
                src.x -= chatSprite.width / 2 - CommonUtil.RoundToInt(xOffset);
                _collider.center = new Vector2(src.x, src.y);
            }
            // 시스템 메세지 처리 끝
        }
        else
        {
            // 시스템 메세지 처리
            chatSprite.spriteName = SpriteDefine._SPRITE_ICO_CHAT_BALLOON_;
            // Normal and preview rows use the balloon at its native size, with the collider at a
            // fixed center.
            chatSprite.type = UIBasicSprite.Type.Simple;
            chatSprite.MakePixelPerfect();

            if (null != _collider)
            {
                _collider.center = new Vector2(375, 0);
            }
            // 시스템 메세지 처리 끝            
        }
    }

    // 시스템 메세지 처리
    public void SetSystemMessage(long usn, string msg, string a_imgURL, int a_thumbnail)
    {
        isSystem_ = true;
        Set(usn, msg, a_imgURL, a_thumbnail);
    }

    void Reset()
    {
        this.xOffset_ = 0;

        if (null == chatSprite)
        {
            Debug.LogError("chatSprite has null.");
            return;
        }

        // If the pool is missing, the old children are not removed.
        if (PoolManager.Pools != null && PoolManager.Pools.ContainsKey("chat_ui"))
        {
            Transform chatUIpool = PoolManager.Pools["chat_ui"].gameObject.transform;
            // The loop counts down because each despawn reparents a child to the pool, which would
            // shift the indices of a forward loop.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                var child = transform.GetChild(i);
                if (child.gameObject == chatSprite.gameObject) //  시스템 라인은 만지지 않는다
                {
                    continue;
                }

                // The child is given the pool's layer before it is handed back.
                CommonUtil.ChangeLayer(child.gameObject, chatUIpool.gameObject.layer);
                PoolManager.Pools["chat_ui"].Despawn(child, chatUIpool);
            }
        }
        chatSprite.gameObject.SetActive(false);
    }

	bool ParseKeyword(long usn, string keyword, string a_imgURL, int a_thumbnail)
    {
        // The keyword needs exactly one colon; "id:a:b" splits into three parts and is kept as
        // literal text.
        var splited = keyword.Split(':');
        if (splited.Length != 2)
        {
            return false;
        }

        // id and gid are handled the same way; cclass and character tokens are also accepted, and
        // any other prefix returns false.
        if (splited[0] == "id" || splited[0] == "gid")
        {
            AddId(usn, splited[1], a_imgURL, a_thumbnail);
        }
        else if (splited[0] == "cclass")
        {
            AddCharacterClass(splited[1]);
        }
        else if (splited[0] == "character")
        {
            AddCharacter(splited[1]);
        }
        else
        {
            return false;
        }
        return true;
    }

    void AddLabel(string msg, bool a_showUnderLine = false)
    {
        // for pooling chatList        
        GameObject labelObj = CreateObject(labelPrefab);
        // The object stays inactive while it is configured and is activated after its width is
        // counted.
        labelObj.SetActive(false);
        // for pooling chatList        
        
        var label = labelObj.GetComponent<UILabel>();
        // The first UISprite child serves as the underline, so the label prefab must contain one.
        var sprite = labelObj.GetComponentsInChildren<UISprite>(true);
		// Newlines become spaces so the row stays on one line.
		msg = msg.Replace('\n', ' ');

        if (sprite[0].gameObject.activeSelf != a_showUnderLine)
        {
            sprite[0].gameObject.SetActive(a_showUnderLine);
        }

        // Preview plain labels are clamped to one line in the space left of 400; at xOffset_ 150,
        // the width is 250.
        if (isPreview && a_showUnderLine == false && isPreview)
        {
            label.overflowMethod = UILabel.Overflow.ClampContent;
            label.maxLineCount = 1;
            label.width = 400 - Mathf.RoundToInt(xOffset_);
        }
        else
        {
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
        }

        label.text = msg;
        sprite[0].width = label.width;

        if (a_showUnderLine)
        {
            CommonUtil.ConvertHexToDec(msg, ref sprite[0]);
        }

        Vector2 size = label.printedSize;

        // The offset grows by the printed width scaled by the object's local x scale.
        xOffset_ += size.x * labelObj.transform.localScale.x;

        labelObj.SetActive(true);

    }

	void AddId(long usn, string id, string a_imgURL, int a_thumbnail)
    {
        // for pooling chatList
        GameObject idObj = CreateObject(idPrefab);
        idObj.SetActive(false);
        // for pooling chatList

        var chatId = idObj.GetComponent<ChatId>();
        
        chatId.disableClick = isPreview;

		// SetId returns the ID's printed width, which moves the next child to the right.
		xOffset_ += chatId.SetId(usn, id, isSystem_, a_imgURL, a_thumbnail);
        // 시스템 메시지가 아니면 라인을 추가
        if(!isSystem_)
        {
            // In non-system rows, the balloon sits 2 units after the ID and 22 units are reserved
            // for it; after an ID 80 wide, it sits at 82 and the offset becomes 102.
            chatSprite.gameObject.SetActive(true);
            Vector3 pos = chatSprite.transform.localPosition;
            pos.x = xOffset_ + 2f; // 간격 보정
            chatSprite.transform.localPosition = pos;
            xOffset_ += 22f; // 너비
        }

        idObj.SetActive(true);
    }

    void AddCharacterClass(string param)
    {
    }

    void AddCharacter(string param)
    {
        // "12_3" gives character 12 with crystal index 3, and "12" gives crystal index 0.
        var cs = param.Split('_');

        var characterID = int.Parse(cs[0]);
        var crystalIndex = 0;
        if(cs.Length > 1)
        {
            crystalIndex = int.Parse(cs[1]);
        }

        if(!isPreview)
        {
            GameObject newObj = CreateObject(characterPrefab);
            newObj.SetActive(false);

            var chatCharacter = newObj.GetComponent<ChatCharacter>();            
            xOffset_ += chatCharacter.SetCharacter(characterID, crystalIndex);

            newObj.SetActive(true);
        }
        else
        {
            // Preview mode builds an underlined text label from the grade name and character name
            // instead of spawning a character.
            int characterGrade = CharacterDataManager.GetCharacterGrade(characterID);
            StringBuilder sb = new StringBuilder(100);
            sb.Append("[FFE400]")
            .Append(CommonUtil.GetCharacterGradeName(characterGrade))
            .Append(CharacterDataManager.GetCharacterName(characterID, 0))
            .Append("[-]");
            AddLabel(sb.ToString(), true);
        }
    }

    GameObject CreateObject(GameObject prefab)
    {
        // This assumes the "chat_ui" pool already exists.
        GameObject spawnedObj = PoolManager.Pools["chat_ui"].Spawn(prefab).gameObject;
        CommonUtil.ChangeLayer(spawnedObj, gameObject.layer);

        // for pooling chatList        
        spawnedObj.transform.parent = transform;
        // x comes from the running offset; y and z come from the prefab so every child keeps the
        // prefab's vertical placement.
        spawnedObj.transform.localPosition = new Vector3(xOffset_, prefab.transform.localPosition.y, prefab.transform.localPosition.z);
        // The prefab's scale is reapplied after reparenting, and AddLabel's width math multiplies
        // by this scale.
        spawnedObj.transform.localScale = prefab.transform.localScale;

        return spawnedObj;
    }
}
