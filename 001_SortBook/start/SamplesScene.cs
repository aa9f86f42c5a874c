/*
 * The Samples scene: the library samples and the I2 Localization examples.
 */
namespace SortBook.Start
{
    internal static class SamplesScene
    {
        internal static void Make()
        {
            Build.Done();
        }
    }
}
