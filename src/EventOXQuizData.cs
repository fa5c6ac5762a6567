using System;
using UnityEngine;

/// <summary>A played quiz of the O/X event as the log records it: the quiz, its answer, the points and the reward.</summary>
[Serializable]
public class EventOXQuizData
{
	public int quizID;
	public int quizResult;
	public int totalPoint;
	public int todayCount;
	public REWARD_TYPE rewardType;
	public int rewardValue;
	public int rewardQTY;
}
