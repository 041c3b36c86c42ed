/*
 * Enumerates the two navigation directions, Next and Previous.
 */
namespace JanusWizard
{
    public enum NavigationKind
    {
        Next,
        Previous
    }
}
