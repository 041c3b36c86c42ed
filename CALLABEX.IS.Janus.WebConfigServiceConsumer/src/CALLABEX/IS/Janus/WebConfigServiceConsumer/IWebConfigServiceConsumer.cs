using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// Calls are asynchronous: each method returns at once and its result arrives through the
    /// matching Completed event, so subscribe before calling.
    /// </summary>
    public interface IWebConfigServiceConsumer
    {
        #region Login
        /// <summary>
        /// Request authentication from the service log-in and retrieve authentication cookie token.
        /// </summary>
        /// <param name="user">User name</param>
        /// <param name="userMd5">MD5 of user name</param>
        /// <param name="passwordMd5">MD5 of password</param>
        void Login(string user, string userMd5, string passwordMd5);

        /// <summary>
        /// Event handler for login completed.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.LoginCompletedEventArgs> LoginCompleted;
        #endregion

        #region Logout
        /// <summary>
        /// Invalidate the authentication cookie token.
        /// </summary>
        /// <param name="user">User name</param>
        /// <param name="userMd5">MD5 of user name</param>
        void Logout(string user, string userMd5);

        /// <summary>
        /// Event handler for logout completed.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.LogoutCompletedEventArgs> LogoutCompleted;
        #endregion

        #region ChangeLoginDetails
        /// <summary>
        /// Both the old and new user name and password are sent as MD5 hashes, alongside the plain
        /// user name.
        /// </summary>
        void ChangeLoginDetails(string user, string userOldMd5, string passwordOldMd5, string userNewMd5, string passwordNewMd5);
        /// <summary>
        /// Event handler for ChangeLoginDetails completed.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ChangeLoginDetailsCompletedEventArgs> ChangeLoginDetailsCompleted;
        #endregion

        #region GetMenu
        /// <summary>
        /// Result arrives through GetMenuCompleted.
        /// </summary>
        void GetMenu(string user);
        event EventHandler<GetMenuCompletedEventArgs> GetMenuCompleted;
        #endregion

        #region GetConfig
        /// <summary>
        /// Retrieve all the config modules in the collection.
        /// </summary>
        /// <param name="user">Current logged-in user</param>
        /// <param name="request">The requested modules</param>
        void GetConfigAsync(string user, ObservableCollection<ConfigModuleRequestParameters> request);

        /// <summary>
        /// Event handler for GetConfig completed.
        /// </summary>
        event EventHandler<GetConfigCompletedClientSideEventArgs> GetConfigCompleted;
        #endregion

        #region SetConfig
        /// <summary>
        /// Set the config modules in the collection.
        /// </summary>
        /// <param name="user">Current logged-in user</param>
        /// <param name="request">The requested modules</param>
        void SetConfigAsync(string user, ObservableCollection<ConfigModuleParameters> request);

        /// <summary>
        /// Event handler for SetConfig completed.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.SetConfigCompletedEventArgs> SetConfigCompleted;
        #endregion

        #region Execute
        /// <summary>
        /// Runs a named method on a named module on the service; param and tag travel as strings
        /// and the result comes through ExecuteCompleted.
        /// </summary>
        void ExecuteAsync(string user, string moduleName, string methodName, string param, string tag);
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ExecuteCompletedEventArgs> ExecuteCompleted;        
        #endregion

        #region ExecuteUpload
        /// <summary>
        /// Same as ExecuteAsync but param is an object, so its runtime type must be one the service
        /// contract can serialize.
        /// </summary>
        void ExecuteUploadAsync(string user, string moduleName, string methodName, Object param, string tag);
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ExecuteUploadCompletedEventArgs> ExecuteUploadCompleted;        
        #endregion

        #region TestWebConnection
        /// <summary>
        /// Result arrives through TestWebConnectionCompleted as a boolean.
        /// </summary>
        void TestWebConnection();

        /// <summary>
        /// Handler for when the TestConnection operation has completed.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.TestWebConnectionCompletedEventArgs> TestWebConnectionCompleted;
        #endregion

        #region TestWinConnection
        void TestWinConnection();
        /// <summary>
        /// Uses the same event argument type as TestWebConnectionCompleted, so one handler can
        /// serve both tests.
        /// </summary>
        event EventHandler<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.TestWebConnectionCompletedEventArgs> TestWinConnectionCompleted;
        #endregion

        #region Log
        /// <summary>
        /// Result arrives through LogCompleted, which carries no return value beyond error and
        /// cancel state.
        /// </summary>
        void Log(string type, string action, string source);
        event EventHandler<AsyncCompletedEventArgs> LogCompleted;
        #endregion
    }
}
