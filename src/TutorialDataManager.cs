public partial class TutorialDataManager
{
}
