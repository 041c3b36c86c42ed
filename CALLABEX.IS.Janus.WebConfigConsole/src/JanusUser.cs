using System;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    /// <summary>
    /// The user signed in to the console: the name, and the hashes of name and password the web service was given.
    /// </summary>
    public class JanusUser
    {
        public event Action<bool> OnAuthenticationChanged;

        public string AuthUserName { get; private set; }

        public string AuthUserNameMD5 { get; private set; }

        public string AuthUserPassMD5 { get; private set; }

        public bool UserAuthenticated { get; private set; }

        /// <summary>
        /// A user name is given and holds no white space.
        /// </summary>
        public static bool IsUserValid(string userName)
        {
            return !string.IsNullOrEmpty(userName) && !userName.Contains(" ");
        }

        public static bool IsPasswordValid(string password)
        {
            return !string.IsNullOrEmpty(password);
        }

        public void StoreAuthenticatedUser(string userName, string userNameHash, string passwordHash)
        {
            AuthUserName = userName;
            AuthUserNameMD5 = userNameHash;
            AuthUserPassMD5 = passwordHash;
            SetAuthenticated(true);
        }

        public void ClearAuthenticatedUser()
        {
            AuthUserName = null;
            AuthUserNameMD5 = null;
            AuthUserPassMD5 = null;
            SetAuthenticated(false);
        }

        private void SetAuthenticated(bool authenticated)
        {
            UserAuthenticated = authenticated;
            if (OnAuthenticationChanged != null)
            {
                OnAuthenticationChanged(authenticated);
            }
        }
    }
}
