// Stand-in for the Unity test tools package (namespace UnityTest): the result states that the game's
// ITestResult interface names.
namespace UnityTest
{
	public enum TestResultState
	{
		Inconclusive = 0,
		NotRunnable = 1,
		Skipped = 2,
		Ignored = 3,
		Success = 4,
		Failure = 5,
		Error = 6,
		Cancelled = 7,
	}
}
