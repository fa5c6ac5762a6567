/// <summary>
/// One quest of the quest screens (MyData.selectQuestData holds the chosen one). Partial: the quest
/// part writes its table fields, missions and texts in a file of its own.
/// </summary>
public partial class QuestData
{
}
