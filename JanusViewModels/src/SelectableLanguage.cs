using SilverlightCoreClasses;

namespace JanusViewModels
{
    /// <summary>
    /// A language the player's user interface can be set to, in a selectable list.
    /// </summary>
    public class SelectableLanguage : SelectableObject
    {
        public string DisplayName { get; set; }

        public string LCID { get; set; }

        public string Name { get; set; }
    }
}
