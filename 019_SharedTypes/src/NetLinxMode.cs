/*
 * Selects one of two NetLinx modes, named Listen and URL.
 */
namespace SharedTypes
{
    public enum NetLinxMode
    {
        Listen,
        URL
    }
}
