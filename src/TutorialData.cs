public partial class TutorialData
{
}
