/*
 * Runs the popup where the player arranges a guild battle team of three character tactic slots and
 * one pet slot. On show it loads the deck from GuildBattleData, or makes a new one, and checks
 * every slot against the current roster. It then builds the character list in the shared grid, and
 * tab changes switch that grid between characters and pets. Picking is two steps: a list click
 * stores _selectedCharacter or _selectedPet and shows an arrow, then ChangeCharacter or ChangePet
 * writes the pick into _deckInfo and refreshes the slot views. Closing saves through a server
 * request when every character slot is filled, or closes without saving after the player confirms.
 * OnClose, reached after a successful save or that confirmed exit, passes the final _deckInfo to
 * the registered callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace GuildBattle
{
    public class GuildBattleTeamEditor : AbstractPopupUI<GuildBattleTeamEditor>, IEscapeListener
    {
        public delegate void DelegateOnClosePopupEvent(DeckInfo editedDeckInfo);

        /// <summary>
        /// Tab checkboxes; each tab's radioButtonID is the list kind handed to UpdateList, 1 for
        /// characters and 2 for pets.
        /// </summary>
        public UICustomCheckbox[] _listTab;

        public UnityEngine.GameObject _preafabGuildBattleCharacterSlot;

        public UnityEngine.GameObject _preafabGuildBattlePetSlot;

        public UICustomGrid _gridCharacterList;

        /// <summary>
        /// Slot views indexed the same way as the deck's 0-based character slots, while
        /// ChangeCharacter receives a 1-based slot number.
        /// </summary>
        public GuildBattleCharacterTacticSlot[] _arrMyGuildBattleCharacterTacticSlots = new GuildBattleCharacterTacticSlot[3];

        public GuildBattlePetTacticSlot _myGuildBattlePetTacticSlot;

        public UnityEngine.GameObject _objSelectArrowGroup;

        public UnityEngine.GameObject _objSelectArrowPet;

        /// <summary>
        /// How long CoroutineRefreshedUI blocks input while _objSuccessSaved is shown.
        /// </summary>
        public float _waitingSeconds = 1f;

        public UnityEngine.GameObject _objSuccessSaved;

        private GuildBattleTeamEditor.DelegateOnClosePopupEvent _onClosePopupEvent;

        /// <summary>
        /// Character picked in the list and waiting for a target slot. It is a clone of the roster
        /// entry and is cleared once placed, on tab change and on close.
        /// </summary>
        private CharacterData _selectedCharacter;

        /// <summary>
        /// Pet picked in the list; unlike characters, this is the roster's own PetData, not a
        /// clone.
        /// </summary>
        private PetData _selectedPet;

        /// <summary>
        /// Filtered, sorted clones behind the character grid, rebuilt on each UpdateCharacterList.
        /// </summary>
        private List<CharacterData> _myCharacterList;

        /// <summary>
        /// Deck being edited; every slot change goes here, and it is what SendSaveGuildBattleDeck
        /// sends and OnClose hands to the callback.
        /// </summary>
        private DeckInfo _deckInfo;

        /// <summary>
        /// Set by CheckSameEvolveCharacter when it drops a slot, and read and reset once by OnShow.
        /// </summary>
        private bool _showEvolveWarningPopup;

        public GuildBattleTeamEditor.DelegateOnClosePopupEvent OnClosePopupEvent
        {
            set
            {
                this._onClosePopupEvent = value;
            }
        }

        /// <summary>
        /// Csn of the selected character, or -1 when nothing is selected; selectPetCSN follows the
        /// same rule for pets.
        /// </summary>
        public long _selectCSN
        {
            get
            {
                if (this._selectedCharacter != null)
                {
                    return this._selectedCharacter.csn;
                }
                return -1L;
            }
        }

        public long selectPetCSN
        {
            get
            {
                if (this._selectedPet != null)
                {
                    return this._selectedPet.csn;
                }
                return -1L;
            }
        }

        public DeckInfo deckInfo
        {
            get
            {
                return this._deckInfo;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // The saved indicator stays hidden until CoroutineRefreshedUI shows it.
            this._objSuccessSaved.SetActive(false);
        }

        public void Show()
        {
            this.OnShow(null, string.Empty);
        }

        private void OnEnable()
        {
            LobbySceneBase.AddEscapeUI(this);
        }

        private void OnDisable()
        {
            LobbySceneBase.RemoveEscapeUI(this);
        }

        public bool OnEscapeMessage()
        {
            return false;
        }

        public override void OnShow(UnityEngine.GameObject eventListener = null, string methodName = "")
        {
            base.OnShow(eventListener, methodName);
            // Editing works on the deck returned by CloneMyBattleDeckInfo; a new DeckInfo(1, 3) is
            // the fallback when it returns null, so _deckInfo is non-null from here on.
            this._deckInfo = GuildBattleData.instance.CloneMyBattleDeckInfo();
            if (this._deckInfo == null)
            {
                this._deckInfo = new DeckInfo(1, 3);
            }
            // Syncing the deck first means the list built below sorts against the final slot
            // contents.
            this.UpdateTeamDeck();
            if (this._listTab != null)
            {
                for (int i = 0; i < this._listTab.Length; i++)
                {
                    // Only the tab with radioButtonID 1 is checked, and the character list is
                    // built once for each such tab.
                    if (null != this._listTab[i] && this._listTab[i].radioButtonID == 1)
                    {
                        this._listTab[i].isChecked = true;
                        this.UpdateList(1);
                    }
                }
            }
            // When the sync dropped a duplicate evolve-tree character, the warning is shown once
            // and the saved indicator is skipped.
            if (this._showEvolveWarningPopup)
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR175"), null, string.Empty);
                this._showEvolveWarningPopup = false;
                return;
            }
            // The saved indicator runs only when all character slots hold a character.
            if (!this.IsExistEmptyCharacterDeckSlot())
            {
                base.StartCoroutine(this.CoroutineRefreshedUI());
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (this._onClosePopupEvent != null)
            {
                // The callback receives the edited deck before the selection fields are cleared.
                this._onClosePopupEvent(this._deckInfo);
            }
            this._selectedCharacter = null;
            this._selectedPet = null;
        }

        public bool IsUsingCharacter(CharacterData data)
        {
            if (data == null)
            {
                return false;
            }
            if (this._deckInfo == null)
            {
                return false;
            }
            // The deck is asked by the character's csn and dbid; a non-null result means the
            // character sits in a slot.
            CharacterData characterData = this._deckInfo.GetCharacterData(data.csn, data.dbid);
            return characterData != null;
        }

        public bool IsUsingPet(PetData data)
        {
            if (data == null)
            {
                return false;
            }
            if (this._deckInfo == null)
            {
                return false;
            }
            PetData petData = this._deckInfo.GetPetData(data.csn);
            return petData != null;
        }

        /// <summary>
        /// Places _selectedCharacter at 1-based slot joinSlotIndex. If the deck already holds the
        /// same character, by csn or by IsSameCharacter, the two slots trade contents instead of
        /// holding a duplicate. Example: deck [A, B, empty], B selected, slot 1 chosen gives
        /// existingIndex 1, and the deck becomes [B, A, empty].
        /// </summary>
        private void ChangeCharacter(int joinSlotIndex)
        {
            // Converts to the 0-based index used by _deckInfo and the slot view array.
            joinSlotIndex--;
            int existingIndex = -1;
            KeyValuePair<int, int> deckCharacterSlotCount = this._deckInfo.GetDeckCharacterSlotCount();
            for (int i = 0; i < deckCharacterSlotCount.Value; i++)
            {
                CharacterData characterData = this._deckInfo.GetCharacterData(0, i);
                if (characterData != null)
                {
                    // A match is the same owned copy (csn) or the same character per
                    // IsSameCharacter, so two copies of one character cannot sit in different
                    // slots.
                    if (characterData.csn == this._selectedCharacter.csn || CharacterDataManager.IsSameCharacter(characterData.character, this._selectedCharacter.character, true))
                    {
                        existingIndex = i;
                        break;
                    }
                }
            }
            // No match: the pick simply overwrites whatever the target slot held.
            if (existingIndex == -1)
            {
                this._deckInfo.SetCharacterData(0, joinSlotIndex, this._selectedCharacter);
                this._arrMyGuildBattleCharacterTacticSlots[joinSlotIndex].SetData(ref this._selectedCharacter);
            }
            else
            {
                CharacterData existingCharacter = this._deckInfo.GetCharacterData(0, existingIndex);
                if (existingIndex != joinSlotIndex)
                {
                    // Swap: the target slot's old content, possibly null, moves to the matched
                    // slot.
                    CharacterData joinSlotCharacter = this._deckInfo.GetCharacterData(0, joinSlotIndex);
                    this._deckInfo.SetCharacterData(0, existingIndex, joinSlotCharacter);
                    // A different copy of the matched character (csn differs) goes into the
                    // target; otherwise the deck's own entry moves there.
                    if (this._selectedCharacter.csn != existingCharacter.csn)
                    {
                        this._deckInfo.SetCharacterData(0, joinSlotIndex, this._selectedCharacter);
                    }
                    else
                    {
                        this._deckInfo.SetCharacterData(0, joinSlotIndex, existingCharacter);
                    }
                    // Both slots are re-read from the deck after the swap so each view shows the
                    // stored data.
                    existingCharacter = this._deckInfo.GetCharacterData(0, existingIndex);
                    this._arrMyGuildBattleCharacterTacticSlots[existingIndex].SetData(ref existingCharacter);
                    joinSlotCharacter = this._deckInfo.GetCharacterData(0, joinSlotIndex);
                    this._arrMyGuildBattleCharacterTacticSlots[joinSlotIndex].SetData(ref joinSlotCharacter);
                }
                else if (existingIndex == joinSlotIndex && existingCharacter.csn != this._selectedCharacter.csn)
                {
                    this._deckInfo.SetCharacterData(0, joinSlotIndex, this._selectedCharacter);
                    this._arrMyGuildBattleCharacterTacticSlots[joinSlotIndex].SetData(ref this._selectedCharacter);
                }
            }
            // The pick is consumed, and the list is rebuilt so its in-deck ordering reflects the
            // change.
            this._selectedCharacter = null;
            this._objSelectArrowGroup.SetActive(false);
            this.UpdateList(1);
            // Asks every row in the grid to drop its highlight.
            this._gridCharacterList.BroadcastMessage("Deselect");
        }

        private void ChangePet()
        {
            // Without a picked pet this does nothing; otherwise the pet goes into deck pet slot 0,
            // the only pet slot this popup uses.
            if (this._selectedPet != null)
            {
                this._deckInfo.SetPetData(0, this._selectedPet);
                this._myGuildBattlePetTacticSlot.SetData(this._selectedPet);
                this._selectedPet = null;
                this._objSelectArrowPet.SetActive(false);
                this.UpdateList(2);
                this._gridCharacterList.BroadcastMessage("Deselect");
            }
        }

        private void OnClickClose()
        {
            // With any character slot empty the deck is not saved; the player confirms, and
            // OnExitOk then closes with the unsaved deck.
            if (this.IsExistEmptyCharacterDeckSlot())
            {
                PopupUI.instance.ShowOkCancel(Localization.instance.Get("GUILDBATTLETEAMEDITOR_01"), base.gameObject, "OnExitOk", string.Empty);
                return;
            }
            this.SendSaveGuildBattleDeck();
        }

        private void OnExitOk()
        {
            this.OnClose();
        }

        private IEnumerator CoroutineRefreshedUI()
        {
            // Saves the camera's event mask so it can be restored after the wait.
            LayerMask eventReceiverMask = this.rootCamera_.eventReceiverMask;
            // A mask of 0 matches no layer, so the UI camera sends no touch events while the
            // indicator shows.
            this.rootCamera_.eventReceiverMask = 0;
            this._objSuccessSaved.SetActive(true);
            yield return new WaitForSeconds(this._waitingSeconds);
            this.rootCamera_.eventReceiverMask = eventReceiverMask;
            this._objSuccessSaved.SetActive(false);
        }

        private void OnClickCharacterSlot(GuildBattleCharacterSlot target)
        {
            // IMMORTAL class characters show a tooltip here; execution then continues to the
            // selection at the end.
            CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(target.data.character);
            if (characterClass == CHARACTER_CLASS.IMMORTAL)
            {
                TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP1"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
            }
            else if (target.data.isOrientalCharacter || target.data.isDestructionCharacter)
            {
                KeyValuePair<int, int> deckCharacterSlotCount = this._deckInfo.GetDeckCharacterSlotCount();
                for (int i = 0; i < deckCharacterSlotCount.Value; i++)
                {
                    CharacterData characterData = this._deckInfo.GetCharacterData(0, i);
                    if (characterData != null && CharacterDataManager.IsSameCharacter_Oriental_Destruction(characterData.character, target.data.character))
                    {
                        TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP7"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
                        return;
                    }
                }
            }
            // Selection is a clone of the roster entry fetched by csn, so deck edits do not touch
            // the roster object.
            this._selectedCharacter = (FriendManager.instance.GetMyCharacterData(target.csn).Clone() as CharacterData);
            this._objSelectArrowGroup.SetActive(true);
        }

        private void CancelCharacterSelect()
        {
            this._selectedCharacter = null;
            this._selectedPet = null;
            this._objSelectArrowGroup.SetActive(false);
            this._objSelectArrowPet.SetActive(false);
        }

        private void OnClickPetSlot(GuildBattlePetSlot target)
        {
            if (null != target && target.data != null)
            {
                this._selectedPet = FriendManager.instance.GetMyPetData(target.data.csn);
                this._objSelectArrowPet.SetActive(true);
            }
        }

        private bool IsExistEmptyCharacterDeckSlot()
        {
            // A slot whose character csn is 0 counts as empty; the deck returns -1 when no slot
            // matches.
            return -1 < this._deckInfo.GetDeckSlotIndexByCharacterCSN(0L);
        }

        /// <summary>
        /// Returns the 1-based deck slot holding csn, or -1; for example, a character in deck index
        /// 2 yields 3.
        /// </summary>
        private int GetSlotIndex(long csn)
        {
            int deckIndex = this._deckInfo.GetDeckSlotIndexByCharacterCSN(csn);
            if (-1 < deckIndex)
            {
                return deckIndex + 1;
            }
            return -1;
        }

        /// <summary>
        /// Brings each deck slot in line with the player's current roster and pushes the result to
        /// the slot views. A null deck clears all views instead.
        /// </summary>
        private void UpdateTeamDeck()
        {
            if (this._deckInfo != null)
            {
                KeyValuePair<int, int> deckCharacterSlotCount = this._deckInfo.GetDeckCharacterSlotCount();
                for (int i = 0; i < deckCharacterSlotCount.Value; i++)
                {
                    CharacterData deckData = this._deckInfo.GetCharacterData(0, i);
                    if (deckData != null)
                    {
                        // The roster is searched by csn, so a character no longer owned is not
                        // found.
                        CharacterData characterData = FriendManager.instance.myData.character_list.Find((CharacterData data) => data.csn == deckData.csn);
                        if (characterData != null)
                        {
                            // Checked before later slots are visited, so a later evolve-tree
                            // duplicate is removed before its own turn comes.
                            this.CheckSameEvolveCharacter(characterData.character, i);
                            // Each slot gets a fresh roster clone, so current stats are shown
                            // while the deck's guild battle strategy type is kept.
                            CharacterData rosterClone = characterData.Clone() as CharacterData;
                            rosterClone.strategyTypeGuildBattle = deckData.strategyTypeGuildBattle;
                            this._deckInfo.SetCharacterData(0, i, rosterClone);
                        }
                        else
                        {
                            // Characters no longer in the roster leave their slot empty.
                            this._deckInfo.RemoveCharacterData(0, i);
                        }
                    }
                    // Re-read because the steps above or an earlier CheckSameEvolveCharacter call
                    // may have changed or cleared this slot.
                    deckData = this._deckInfo.GetCharacterData(0, i);
                    this._arrMyGuildBattleCharacterTacticSlots[i].SetData(ref deckData);
                }
                PetData deckPetData = this._deckInfo.GetPetDataByDeckIdx(0);
                if (deckPetData != null)
                {
                    PetData petData = FriendManager.instance.myData.pet_list.Find((PetData data) => data.csn == deckPetData.csn);
                    // The deck pet is replaced by a roster clone, or set to null when the pet is
                    // no longer owned.
                    this._deckInfo.SetPetData(0, (petData == null) ? null : (petData.Clone() as PetData));
                }
                this._myGuildBattlePetTacticSlot.SetData(this._deckInfo.GetPetDataByDeckIdx(0));
                return;
            }
            for (int j = 0; j < this._arrMyGuildBattleCharacterTacticSlots.Length; j++)
            {
                this._arrMyGuildBattleCharacterTacticSlots[j].Clear();
            }
            this._myGuildBattlePetTacticSlot.Clear();
        }

        private void UpdateList(int type)
        {
            // Type 1 builds the character list and type 2 the pet list; any other value leaves the
            // grid as it is.
            if (type == 1)
            {
                this.UpdateCharacterList();
                return;
            }
            if (type == 2)
            {
                this.UpdatePetList();
                return;
            }
        }

        private void UpdateCharacterList()
        {
            // The grid is rebuilt from scratch, and the scroll view returns to its start
            // afterward.
            this._gridCharacterList.Clear();
            this._myCharacterList = this.CloneMyCharacterList();
            this.SortCharacterList(ref this._myCharacterList);
            List<object> list = new List<object>();
            for (int i = 0; i < this._myCharacterList.Count; i++)
            {
                GuildBattleTeamEditor.GuildBattleCharacterData guildBattleCharacterData = new GuildBattleTeamEditor.GuildBattleCharacterData();
                guildBattleCharacterData._data = this._myCharacterList[i];
                guildBattleCharacterData._delegate = new GuildBattleCharacterSlot.DelegateOnClickCharacterSlotEvent(this.OnClickCharacterSlot);
                list.Add(guildBattleCharacterData);
            }
            this._gridCharacterList.SetDataList(this._preafabGuildBattleCharacterSlot, list);
            this._gridCharacterList.repositionNow = true;
            UIScrollView componentInParent = this._gridCharacterList.GetComponentInParent<UIScrollView>();
            if (componentInParent != null)
            {
                componentInParent.ResetPosition();
            }
        }

        /// <summary>
        /// Orders the list by deck slot first (slot 1, then 2, then 3, then characters in no slot).
        /// Ties fall to characters IsUsingCharacter reports as in the deck, then to
        /// CommonUtil.SortByGrade. Example: a character in slot 2 against one in slot 3 gives
        /// leftSlot 2 and rightSlot 3, so the first returns -1 and sorts earlier.
        /// </summary>
        private void SortCharacterList(ref List<CharacterData> list)
        {
            list.Sort((CharacterData l_value, CharacterData r_value) => {
                int leftSlot = this.GetSlotIndex(l_value.csn);
                int rightSlot = this.GetSlotIndex(r_value.csn);
                if (leftSlot != rightSlot)
                {
                    if (leftSlot == 1)
                    {
                        return -1;
                    }
                    if (rightSlot == 1)
                    {
                        return 1;
                    }
                    if (leftSlot == 2)
                    {
                        return -1;
                    }
                    if (rightSlot == 2)
                    {
                        return 1;
                    }
                    if (leftSlot == 3)
                    {
                        return -1;
                    }
                    if (rightSlot == 3)
                    {
                        return 1;
                    }
                }
                // Reached when both slot numbers are equal, including both -1.
                bool isLeftUsed = this.IsUsingCharacter(l_value);
                bool isRightUsed = this.IsUsingCharacter(r_value);
                if (isLeftUsed && !isRightUsed)
                {
                    return -1;
                }
                if (!isLeftUsed && isRightUsed)
                {
                    return 1;
                }
                return CommonUtil.SortByGrade(l_value, r_value);
            });
        }

        /// <summary>
        /// Builds clones of the roster, skipping null entries and characters with HasDarkEnchanted
        /// set, so those never appear in the list.
        /// </summary>
        private List<CharacterData> CloneMyCharacterList()
        {
            List<CharacterData> list = new List<CharacterData>();
            list.Clear();
            for (int i = 0; i < FriendManager.instance.myData.character_list.Count; i++)
            {
                CharacterData characterData = FriendManager.instance.myData.character_list[i];
                if (characterData != null && !characterData.HasDarkEnchanted)
                {
                    list.Add(FriendManager.instance.myData.character_list[i].Clone() as CharacterData);
                }
            }
            return list;
        }

        /// <summary>
        /// Clears every deck slot after nforIndex whose roster character shares an evolve tree with
        /// destCharacter, and sets the warning flag. Earlier slots are left alone, so for slots 0
        /// and 2 in one tree, slot 0 stays and slot 2 is emptied.
        /// </summary>
        private void CheckSameEvolveCharacter(int destCharacter, int nforIndex)
        {
            KeyValuePair<int, int> deckCharacterSlotCount = this._deckInfo.GetDeckCharacterSlotCount();
            for (int i = nforIndex + 1; i < deckCharacterSlotCount.Value; i++)
            {
                long characterCSN = this._deckInfo.GetCharacterCSN(0, i);
                // Slots whose csn is not in the roster yield null and are skipped.
                CharacterData myCharListData = FriendManager.instance.GetMyCharListData(characterCSN);
                if (myCharListData != null && CharacterDataManager.IsSameEvolveTreeCharacter(destCharacter, myCharListData.character))
                {
                    this._deckInfo.RemoveCharacterData(0, i);
                    if (!this._showEvolveWarningPopup)
                    {
                        this._showEvolveWarningPopup = true;
                    }
                }
            }
        }

        private void UpdatePetList()
        {
            this._gridCharacterList.Clear();
            List<object> list = new List<object>();
            for (int i = 0; i < FriendManager.instance.myData.pet_list.Count; i++)
            {
                GuildBattleTeamEditor.GuildBattlePetData guildBattlePetData = new GuildBattleTeamEditor.GuildBattlePetData();
                guildBattlePetData._data = FriendManager.instance.myData.pet_list[i];
                guildBattlePetData._delegate = new GuildBattlePetSlot.DelegateOnClickSlotEvent(this.OnClickPetSlot);
                list.Add(guildBattlePetData);
            }
            // Pets in the deck sort first, then by CommonUtil.PetDataSortByGrade; entries that are
            // not GuildBattlePetData compare equal.
            list.Sort((object l_value, object r_value) => {
                GuildBattleTeamEditor.GuildBattlePetData leftPet = l_value as GuildBattleTeamEditor.GuildBattlePetData;
                GuildBattleTeamEditor.GuildBattlePetData rightPet = r_value as GuildBattleTeamEditor.GuildBattlePetData;
                if (leftPet != null && rightPet != null)
                {
                    bool isLeftUsed = this.IsUsingPet(leftPet._data);
                    bool isRightUsed = this.IsUsingPet(rightPet._data);
                    if (isLeftUsed && !isRightUsed)
                    {
                        return -1;
                    }
                    if (!isLeftUsed && isRightUsed)
                    {
                        return 1;
                    }
                    return CommonUtil.PetDataSortByGrade(leftPet._data, rightPet._data);
                }
                else
                {
                    return 0;
                }
            });
            this._gridCharacterList.SetDataList(this._preafabGuildBattlePetSlot, list);
            this._gridCharacterList.repositionNow = true;
            UIScrollView componentInParent = this._gridCharacterList.GetComponentInParent<UIScrollView>();
            if (componentInParent != null)
            {
                componentInParent.ResetPosition();
            }
        }

        [NGUIEventHandler]
        private void OnActivateListTab(bool isChecked)
        {
            // Unchecking a tab also raises this event; only the newly checked tab acts, dropping
            // any pending pick first.
            if (isChecked && UICustomCheckbox.current)
            {
                this.CancelCharacterSelect();
                this.UpdateList(UICustomCheckbox.current.radioButtonID);
            }
        }

        private void SendSaveGuildBattleDeck()
        {
            // Fixed at three entries to match the csn1 to csn3 parameters; empty slots send csn 0
            // and strategy type 0.
            long[] characterCSNs = new long[3];
            int[] strategyTypes = new int[3];
            long petCSN = 0L;
            KeyValuePair<int, int> deckCharacterSlotCount = this._deckInfo.GetDeckCharacterSlotCount();
            for (int i = 0; i < deckCharacterSlotCount.Value; i++)
            {
                CharacterData characterData = this._deckInfo.GetCharacterData(0, i);
                if (characterData != null)
                {
                    characterCSNs[i] = characterData.csn;
                    strategyTypes[i] = (int)characterData.strategyTypeGuildBattle;
                }
            }
            // Pet number comes from deck pet slot 0.
            petCSN = this._deckInfo.GetPetCSN(0);
            StringBuilder stringBuilder = new StringBuilder(100);
            stringBuilder.Append("saveguildbattledeck?sid=").Append(FriendManager.instance.myData.sid);
            stringBuilder.Append("&csn1=").Append(characterCSNs[0]).Append("&btype1=").Append(strategyTypes[0]);
            stringBuilder.Append("&csn2=").Append(characterCSNs[1]).Append("&btype2=").Append(strategyTypes[1]);
            stringBuilder.Append("&csn3=").Append(characterCSNs[2]).Append("&btype3=").Append(strategyTypes[2]);
            stringBuilder.Append("&pet_no=").Append(petCSN.ToString());
            // The result arrives by message to onSuccessSaveGuildBattleDeck or
            // onFailedSaveGuildBattleDeck on this object.
            WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessSaveGuildBattleDeck", "onFailedSaveGuildBattleDeck", true, false, true);
        }

        private void onSuccessSaveGuildBattleDeck(string data)
        {
            // Marks the first SharedData.isManageClear entry, then closes through OnClose so the
            // callback gets the deck.
            SharedData.isManageClear[0] = true;
            this.OnExitOk();
        }

        private void onFailedSaveGuildBattleDeck(string reason)
        {
            // Known server reason strings each get their own popup, whose OK button calls the
            // named method on this object.
            switch (reason)
            {
            case "not-on-service":
                PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILD_ERROR_01"), base.gameObject, "MoveToLobby");
                return;
            case "not-ready-state":
                PopupUI.instance.ShowOk(Localization.instance.Get("GUILDBATTLETEAMEDITOR_03"), base.gameObject, "OnClose");
                return;
            case "guild-no-not-exists":
                PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), base.gameObject, "MoveToLobbyStateAlram");
                return;
            case "duplicate-pet":
                PopupUI.instance.ShowOk(reason, null, string.Empty);
                return;
            }
            // Any other reason shows a generic message, and the popup closes through the base
            // OnClose, which skips this class's callback.
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILDBATTLETEAMEDITOR_02"), null, "MoveToLobby");
            base.OnClose();
        }

        /// <summary>
        /// Closes the popup and leaves for the main lobby scene.
        /// </summary>
        private void MoveToLobby()
        {
            base.OnClose();
            LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false, -1, null, null);
        }

        /// <summary>
        /// Row data for the character grid: a roster clone plus the click handler that row reports
        /// to.
        /// </summary>
        public class GuildBattleCharacterData
        {
            public CharacterData _data;

            public GuildBattleCharacterSlot.DelegateOnClickCharacterSlotEvent _delegate;
        }

        /// <summary>
        /// Row data for the pet grid, pairing a roster pet with its click handler.
        /// </summary>
        public class GuildBattlePetData
        {
            public PetData _data;

            public GuildBattlePetSlot.DelegateOnClickSlotEvent _delegate;
        }
    }
}
