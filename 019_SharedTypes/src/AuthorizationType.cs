/*
 * Enumerates the two authentication schemes a caller can choose: Basic or NTLM.
 */
namespace SharedTypes
{
    public enum AuthorizationType
    {
        Basic,
        NTLM
    }
}
