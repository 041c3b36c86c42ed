/*
 * Data contract describing one serialized menu item: where it points, what it shows, its icons and
 * title, and flags for visibility and whether login is needed.
 */
namespace WebConfigConsole.Web
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MenuEntry
    {
        [DataMember]
        public string TargetName { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string FriendlyUri { get; set; }

        [DataMember]
        public string UriMap { get; set; }

        /// <summary>
        /// When true, the entry is marked as needing authentication.
        /// </summary>
        [DataMember]
        public bool AuthRequired { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Free-form text carried with the entry.
        /// </summary>
        [DataMember]
        public string CustomData { get; set; }
        
        [DataMember]
        public string SmallIconUri { get; set; }

        [DataMember]
        public string LargeIconUri { get; set; }

        [DataMember]
        public string PageTitle { get; set; }
    }
}
