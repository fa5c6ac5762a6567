using System;
using System.Collections.Generic;
using TORRALOR;

/// <summary>
/// A set of team decks, each with the same number of character slots and one pet. A slot holds a
/// character's csn and strategy, and, for a team that is not the player's own (an opponent, a guild
/// mate), the character itself; a slot that holds only a csn is one of the player's characters.
/// Indexes are 0-based; a deck index out of range (such as -1 for "not found") is ignored.
/// </summary>
public class DeckInfo : ICloneable
{
	public class Deck
	{
		public TorraLorLong[] csns;
		public StrategyType[] strategyTypes;
		public CharacterData[] datas;
		public TorraLorLong pet_csn = new TorraLorLong(0);
		public PetData petData;

		public Deck(int slotCount)
		{
			csns = new TorraLorLong[slotCount];
			strategyTypes = new StrategyType[slotCount];
			datas = new CharacterData[slotCount];
			for (int i = 0; i < slotCount; i++)
			{
				csns[i] = new TorraLorLong(0);
				strategyTypes[i] = StrategyType.ATTACK_MAX;
			}
		}
	}

	public Deck[] decks;

	public DeckInfo()
	{
	}

	public DeckInfo(int deckCount, int slotCount)
	{
		Init(deckCount, slotCount);
	}

	/// <summary>Empties every deck and sets the number of decks and of slots a deck.</summary>
	public void Init(int deckCount, int slotCount)
	{
		decks = new Deck[deckCount];
		for (int i = 0; i < deckCount; i++)
			decks[i] = new Deck(slotCount);
	}

	/// <summary>Drops the decks (decks is null again, as before the first Init): the next deck
	/// reply fills them anew.</summary>
	public void Clear()
	{
		decks = null;
	}

	public object Clone()
	{
		DeckInfo copy = new DeckInfo();
		if (decks == null)
			return copy;
		KeyValuePair<int, int> count = GetDeckCharacterSlotCount();
		copy.Init(count.Key, count.Value);
		for (int d = 0; d < count.Key; d++)
		{
			for (int s = 0; s < count.Value; s++)
			{
				copy.decks[d].csns[s].set(decks[d].csns[s].get());
				copy.decks[d].strategyTypes[s] = decks[d].strategyTypes[s];
				copy.decks[d].datas[s] = decks[d].datas[s];
			}
			copy.decks[d].pet_csn.set(decks[d].pet_csn.get());
			copy.decks[d].petData = decks[d].petData;
		}
		return copy;
	}

	/// <summary>The number of decks (Key) and of slots a deck (Value).</summary>
	public KeyValuePair<int, int> GetDeckCharacterSlotCount()
	{
		if (decks == null || decks.Length == 0)
			return new KeyValuePair<int, int>(0, 0);
		return new KeyValuePair<int, int>(decks.Length, decks[0].csns.Length);
	}

	public Deck GetDeck(int deckIdx)
	{
		return IsDeck(deckIdx) ? decks[deckIdx] : null;
	}

	#region characters
	public long GetCharacterCSN(int deckIdx, int slotIdx)
	{
		return IsSlot(deckIdx, slotIdx) ? decks[deckIdx].csns[slotIdx].get() : 0;
	}

	/// <summary>The character of the slot: the one kept in it, or the player's own of its csn.</summary>
	public CharacterData GetCharacterData(int deckIdx, int slotIdx)
	{
		if (!IsSlot(deckIdx, slotIdx))
			return null;
		Deck deck = decks[deckIdx];
		if (deck.datas[slotIdx] != null)
			return deck.datas[slotIdx];
		long csn = deck.csns[slotIdx].get();
		return csn != 0 ? FriendManager.instance.GetMyCharacterData(csn) : null;
	}

	/// <summary>The deck's character of that csn and dbid, or null.</summary>
	public CharacterData GetCharacterData(long csn, int dbid)
	{
		for (int d = 0; d < decks.Length; d++)
			for (int s = 0; s < decks[d].csns.Length; s++)
			{
				CharacterData data = GetCharacterData(d, s);
				if (data != null && data.csn == csn && data.dbid == dbid)
					return data;
			}
		return null;
	}

	/// <summary>The deck's character of that csn, or null (also for csn 0, an empty slot).</summary>
	public CharacterData GetCharacterData(long csn)
	{
		KeyValuePair<int, int> slot = GetDeckSlotByCharacterCSN(csn);
		return csn != 0 && slot.Key >= 0 ? GetCharacterData(slot.Key, slot.Value) : null;
	}

	/// <summary>Puts one of the player's characters in the slot.</summary>
	public void SetCharacterDeckInfo(int deckIdx, int slotIdx, long csn, StrategyType strategy)
	{
		if (!IsSlot(deckIdx, slotIdx))
			return;
		decks[deckIdx].csns[slotIdx].set(csn);
		decks[deckIdx].strategyTypes[slotIdx] = strategy;
		decks[deckIdx].datas[slotIdx] = null;
	}

	/// <summary>Puts a character in the slot, kept as it is; null empties the slot.</summary>
	public void SetCharacterData(int deckIdx, int slotIdx, CharacterData data)
	{
		if (!IsSlot(deckIdx, slotIdx))
			return;
		decks[deckIdx].csns[slotIdx].set(data != null ? data.csn : 0);
		decks[deckIdx].strategyTypes[slotIdx] = data != null ? data.strategyType : StrategyType.ATTACK_MAX;
		decks[deckIdx].datas[slotIdx] = data;
	}

	public void RemoveCharacterData(int deckIdx, int slotIdx)
	{
		SetCharacterData(deckIdx, slotIdx, null);
	}

	public void SwapCharacterDeckInfo(int deckIdx1, int slotIdx1, int deckIdx2, int slotIdx2)
	{
		if (!IsSlot(deckIdx1, slotIdx1) || !IsSlot(deckIdx2, slotIdx2))
			return;
		Deck a = decks[deckIdx1], b = decks[deckIdx2];
		long csn = a.csns[slotIdx1].get();
		a.csns[slotIdx1].set(b.csns[slotIdx2].get());
		b.csns[slotIdx2].set(csn);
		StrategyType strategy = a.strategyTypes[slotIdx1];
		a.strategyTypes[slotIdx1] = b.strategyTypes[slotIdx2];
		b.strategyTypes[slotIdx2] = strategy;
		CharacterData data = a.datas[slotIdx1];
		a.datas[slotIdx1] = b.datas[slotIdx2];
		b.datas[slotIdx2] = data;
	}

	/// <summary>The deck and slot holding the csn (0 for an empty slot); (-1, -1) for none.</summary>
	public KeyValuePair<int, int> GetDeckSlotByCharacterCSN(long csn)
	{
		if (decks != null)
			for (int d = 0; d < decks.Length; d++)
				for (int s = 0; s < decks[d].csns.Length; s++)
					if (decks[d].csns[s].get() == csn)
						return new KeyValuePair<int, int>(d, s);
		return new KeyValuePair<int, int>(-1, -1);
	}

	/// <summary>The slot holding the csn, counted across the decks in order; -1 for none.</summary>
	public int GetDeckSlotIndexByCharacterCSN(long csn)
	{
		KeyValuePair<int, int> pair = GetDeckSlotByCharacterCSN(csn);
		return pair.Key < 0 ? -1 : pair.Key * decks[0].csns.Length + pair.Value;
	}

	public KeyValuePair<int, int> GetEmptyCharacterDeckSlot()
	{
		return GetDeckSlotByCharacterCSN(0);
	}

	public bool IsContainDeckCharacter(long csn)
	{
		return csn != 0 && GetDeckSlotByCharacterCSN(csn).Key >= 0;
	}
	#endregion

	#region pets
	public long GetPetCSN(int deckIdx)
	{
		return IsDeck(deckIdx) ? decks[deckIdx].pet_csn.get() : 0;
	}

	public void SetPetCSN(int deckIdx, long csn)
	{
		if (!IsDeck(deckIdx))
			return;
		decks[deckIdx].pet_csn.set(csn);
		decks[deckIdx].petData = null;
	}

	/// <summary>Puts a pet in the deck, kept as it is; null takes it out.</summary>
	public void SetPetData(int deckIdx, PetData data)
	{
		if (!IsDeck(deckIdx))
			return;
		decks[deckIdx].pet_csn.set(data != null ? data.csn : 0);
		decks[deckIdx].petData = data;
	}

	public void RemovePetData(int deckIdx)
	{
		SetPetData(deckIdx, null);
	}

	/// <summary>The deck's pet: the one kept in it, or the player's own of its csn.</summary>
	public PetData GetPetDataByDeckIdx(int deckIdx)
	{
		if (!IsDeck(deckIdx))
			return null;
		if (decks[deckIdx].petData != null)
			return decks[deckIdx].petData;
		long csn = decks[deckIdx].pet_csn.get();
		return csn != 0 ? FriendManager.instance.GetMyPetData(csn) : null;
	}

	/// <summary>The pet with the csn in any deck; null for none.</summary>
	public PetData GetPetData(long csn)
	{
		int deckIdx = GetDeckIndexByPetCSN(csn);
		return deckIdx < 0 ? null : GetPetDataByDeckIdx(deckIdx);
	}

	public int GetDeckIndexByPetCSN(long csn)
	{
		if (decks != null && csn != 0)
			for (int d = 0; d < decks.Length; d++)
				if (decks[d].pet_csn.get() == csn)
					return d;
		return -1;
	}
	#endregion

	private bool IsDeck(int deckIdx)
	{
		return decks != null && deckIdx >= 0 && deckIdx < decks.Length;
	}

	private bool IsSlot(int deckIdx, int slotIdx)
	{
		return IsDeck(deckIdx) && slotIdx >= 0 && slotIdx < decks[deckIdx].csns.Length;
	}
}
