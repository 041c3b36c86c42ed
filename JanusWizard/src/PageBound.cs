/*
 * Classifies a page's position as first, intermediate or last.
 */
namespace JanusWizard
{
    public enum PageBound
    {
        FirstPage,
        Intermediate,
        LastPage
    }
}
