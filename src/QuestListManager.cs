public partial class QuestListManager
{
}
