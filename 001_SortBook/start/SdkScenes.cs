/*
 * The SDK's test scenes: the launch screen, the publishing test screen and the native ad test screen.
 */
namespace SortBook.Start
{
    internal static class SdkScenes
    {
        internal static void Launch()
        {
            Build.Done();
        }

        internal static void PubTest()
        {
            Build.Done();
        }

        internal static void AdTest()
        {
            Build.Done();
        }
    }
}
