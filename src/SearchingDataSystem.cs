/*
 * Tests whether a search string occurs in a target string after both have all spaces removed.
 * ASCII letter case is ignored, and a lone Hangul initial consonant in the search matches any
 * Hangul syllable that begins with that consonant. MatchingData slides the search over every start
 * offset of the target and uses the private helpers to validate and compare each character.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/SearchingDataSystem")]
public class SearchingDataSystem : MonoBehaviour
{
	private readonly int START_KOR_INITIAL_UNICODE = 12593;
	private readonly int END_KOR_INITIAL_UNICODE = 12622;
	private readonly int START_KOR_UNICODE = 44032;
	private readonly int END_KOR_UNICODE = 55203;
	private readonly int START_NUMBER_UNICODE = 48;
	private readonly int END_NUMBER_UNICODE = 57;
	private readonly int START_ENG_LOWER_UNICODE = 97;
	private readonly int END_ENG_LOWER_UNICODE = 122;
	private readonly int START_ENG_UPPER_UNICODE = 65;
	private readonly int END_ENG_UPPER_UNICODE = 90;

	private readonly int INTERVAL_OF_KOR_CONSONANT = 588;

	private readonly int[] KOR_INITIAL = new int[]{ 
        12593, 12594, 12596, 12599, 12600, 12601, 12609, 12610, 12611, 12613, 12614, 12615, 12616, 12617, 12618, 12619, 12620, 12621, 12622 };

	private bool IsKoreanInitial(int letter)
	{
		for (int i = 0;i < KOR_INITIAL.Length;i++)
		{
			if (KOR_INITIAL[i] == letter)
				return true;
		}

		return false;
	}

	private int GetKoreanConsonant(int letter)
	{
		// Hangul syllables are ordered by initial consonant in runs of 588. For example, 44032
		// gives index 0 and KOR_INITIAL[0], while 44620 gives index 1 and KOR_INITIAL[1]. The
		// caller passes only syllables already checked by isKoreanUnicode.
		int idx = (letter - START_KOR_UNICODE) / INTERVAL_OF_KOR_CONSONANT;

		return KOR_INITIAL[idx];
	}

	private bool isKoreanUnicode(int letter)
	{
		if ((START_KOR_UNICODE <= letter && letter <= END_KOR_UNICODE) == true)
			return true;

		return false;
	}

	private bool isValidUnicode (int letter)
	{
		if ((START_KOR_UNICODE <= letter && letter <= END_KOR_UNICODE) == true ||
			(START_ENG_LOWER_UNICODE <= letter && letter <= END_ENG_LOWER_UNICODE) == true ||
			(START_ENG_UPPER_UNICODE <= letter && letter <= END_ENG_UPPER_UNICODE) == true ||
			(START_KOR_INITIAL_UNICODE <= letter && letter <= END_KOR_INITIAL_UNICODE) == true ||
			(START_NUMBER_UNICODE <= letter && letter <= END_NUMBER_UNICODE) == true)
			return true;

		return false;
	}

	private int EnglishUpperToLower(int letter)
	{
		if ((START_ENG_UPPER_UNICODE <= letter && letter <= END_ENG_UPPER_UNICODE) == true)
		{
			letter += 32;
		}

		return letter;
	}

	public bool MatchingData (string rcv_searchName, string rcv_targetName)
	{
		string searchName = rcv_searchName.Trim().Replace(" ", string.Empty);
		string targetName = rcv_targetName.Trim().Replace(" ", string.Empty);

		// A search longer than the target makes this negative, so the loop never runs and false is
		// returned. An empty search returns true at offset 0 for any target, even an empty one.
		int passSz = targetName.Length - searchName.Length;
		int j = 0;

		for (int i = 0; i < passSz + 1; ++i)
		{
			j = 0;

			while (j < searchName.Length)
			{
				// Any search character outside digits, ASCII letters, Hangul syllables and the
				// jamo range fails the whole match, not just this offset.
				if (isValidUnicode(searchName[j]) == false)
				{
					return false;
				}

				if (IsKoreanInitial(searchName[j]) == true &&
					isKoreanUnicode(targetName[j+i]) == true)
				{
					if (GetKoreanConsonant(targetName[j+i]) == searchName[j])
					{
						j++;
						continue;
					}
					else
					{
						break;
					}
				}

				if (EnglishUpperToLower(targetName[j+i]) == EnglishUpperToLower(searchName[j]))
				{
					j++;
					continue;
				}
				else
				{
					break;
				}
			}

			if (j == searchName.Length)
			{
				return true;
			}
		}

		return false;
	}
}
