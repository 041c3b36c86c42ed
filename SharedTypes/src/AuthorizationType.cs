namespace SharedTypes
{
    /// <summary>
    /// Sign-in method: Basic is 0, NTLM follows as 1.
    /// </summary>
    public enum AuthorizationType
    {
        Basic = 0,

        /// <summary>
        /// NT Lan Manager.
        /// </summary>
        NTLM,

        Active_Directory
    }
}
