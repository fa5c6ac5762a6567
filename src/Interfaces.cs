/*
 * Declares the callback, listener and data contracts that other classes implement, plus one
 * delegate type, OnFindFunc. None of them holds code; each only fixes member signatures, so
 * changing a member here breaks every implementer. Listener and observer interfaces are called
 * back by whatever holds a reference to them. The data interfaces expose mostly read-only values,
 * with a few settable ones such as enchant level and level. IResourceFinder and IWHDropLIstData
 * are internal, so they can be used only within this assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Receives a list of strings and the object that produced it; IResourceFinder.Find takes one of
/// these as its callback.
/// </summary>
public delegate void OnFindFunc(List<string> list, object sender);

public interface IBillingResultListener
{
    void onSetPrevShopTab();
    void onReloadShopData();
    void onSuccessBuyItem();
    void onFailedBuyItem();
}

public interface ICameraObserver
{
    void OnStateTimerEnd(int state);
}

/// <summary>
/// Only character, enchant_lv and level can be set through this interface; every other property is
/// read-only to its users.
/// </summary>
public interface ICharacterData
{
    int sex { get; }
    int grade { get; }
    CharacterAttackType characterAttackType { get; }
    int character { get; set; }
    int enchant_lv { get; set; }
    bool IsPassibleEnchant();
    bool isImmortalCharacter { get; }
    bool HasDarkEnchanted { get; }
    int level { get; set; }
    CHARACTER_CLASS characterClass { get; }
    CHARACTER_GROUP characterGroup { get; }
    long csn { get; }
    bool CheckLockStateAll { get; }
}

public interface IControlScenePopup
{
    void ShowPopup();
    void DestroyPopup();
}

public interface ICopyTo
{
    /// <summary>
    /// The parameter is passed by ref, so an implementer can assign a new object and the caller
    /// then sees it in its own variable.
    /// </summary>
    void CopyTo(ref object copyData);
}

public interface IDataManager
{
    void Destructor();
}

public interface IDescription
{
    /// <summary>
    /// The table argument defaults to null, so callers may call GetDesc() with no arguments and
    /// implementers have to cope with a null table.
    /// </summary>
    string GetDesc(Hashtable table = null);
}

public interface IEscapeListener
{
    bool OnEscapeMessage();
}

public interface IFriendSlotObserver
{
    void DeleteObject(object data);
}

public interface IGuildBuffObserver
{
    void OnBuffNotify();
}

public interface IInventoryData
{
    int enchant_lv { get; set; }
    EquipGrade grade { get; }
    int enchant_exp { get; set; }
    int limitLv { get; }
}

public interface ILevelResultListener
{
    void OnStartEffectEnd();
    void OnUpdateUIEnd();
}

public interface IObjectToBinaryExport
{
    void LoadAssetTable();
    void Dispose();
}

public interface IObserver
{
    void Notify(CustomEventObj evt);
    void OnUpdate();
}

public interface IPopupOpenListener
{
    void Next();
}

internal interface IResourceFinder
{
    void Find(OnFindFunc _delegate);
}

public interface IRewardSubData
{
    void Parse(string text);
}

public interface ISlotController
{
    void SetSlotTexture(int characterID, int enchant_lv, long csn, bool tf);
    void SetSlotTexture(int characterID, int enchant_lv, long csn, bool tf, string skillChange);
    void UpdateSlotHP(long hp, long maxHp);
}

public interface IStatHoldCheckerListener
{
    void OnInputEvent(eHoldCheckerDirect direct, eChangeStatType type);
}

public interface ITableData
{
    void DestroyInstance();
    string GetDataClassName();
}

public interface ITeamEditor
{
    void OnClickCharacterSlot(TeamEditorStaticSlot sender, CharacterData data);
    void OnClickUnselectCharacter(TeamEditorStaticSlot sender, CharacterData data);
    void OnClickPetSlot(TeamEditorStaticSlot sender, PetData data);
    void OnClickUnselectPet(TeamEditorStaticSlot sender, PetData data);
    void SetVisible(bool isVisible);
    void OnClickCharacterSourceSlot(CharacterData data);
    void OnClickPetSourceSlot(PetData data);
    bool IsInTeamDeck(long csn);
    bool IsInPet(long csn);
    long GetSelectCsn();
}

public interface ITestResult
{
    UnityTest.TestResultState ResultState { get; }
    string Message { get; }
    string Logs { get; }
    bool Executed { get; }
    string Name { get; }
    string FullName { get; }
    string Id { get; }
    bool IsSuccess { get; }
    double Duration { get; }
    string StackTrace { get; }
    bool IsIgnored { get; }
}

internal interface IWHDropLIstData
{
    void Init();
    List<string> GetList();
}
