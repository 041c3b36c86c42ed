/*
 * The NetLinx modes, with their values fixed explicitly at 0, 1 and 2.
 */
namespace SharedTypes
{
    public enum NetLinxMode
    {
        Listen=0,
        URL=1,
        DISABLED=2
    }
}
