/*
 * A selectable main-menu item that wraps a MenuEntry from the web config service. It adds a
 * caption and small and large icon paths that both default to the same bundled icon.
 */
using System;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using SilverlightCoreClasses;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    public class MainMenuItem : SelectableObject
    {
        #region Constructors


        public MainMenuItem()
        {
            SmallIconPath = "/Resources/DefaultIcon.png";     
            LargeIconPath = "/Resources/DefaultIcon.png";     
        }

        #endregion //Constructors

        #region Public properties

        #region AuthorizationRequired

        /// <summary>
        /// This value is derived from MenuEntryModel, so both it and Link throw
        /// NullReferenceException until the model is set.
        /// </summary>
        public bool AuthorizationRequired { get{ return MenuEntryModel.AuthRequired; } }

        #endregion //AuthorizationRequired

        #region Caption

        public string Caption { get; set; }

        #endregion //Caption


        #region LargeIconPath

        public string LargeIconPath { get; set; }

        #endregion //LargeIconPath


        #region Link

        /// <summary>
        /// Builds a new relative Uri on each read. For example, a FriendlyUri of "/Users" yields
        /// "/Users", which ConfigUriMapper can then map to its page.
        /// </summary>
        public Uri Link { get { return new Uri(MenuEntryModel.FriendlyUri, UriKind.Relative); } }

        #endregion //Link

        #region MenuEntryModel

        public MenuEntry MenuEntryModel { get; set; }
        
        #endregion

        #region SmallIconPath

        public string SmallIconPath { get; set; }

        #endregion //SmallIconPath

        #endregion //Public properties

    }
}
