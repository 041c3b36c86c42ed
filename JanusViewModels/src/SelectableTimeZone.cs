using SilverlightCoreClasses;

namespace JanusViewModels
{
    /// <summary>
    /// A time zone the player can be set to, in a selectable list; Bias is its offset from UTC in minutes.
    /// </summary>
    public class SelectableTimeZone : SelectableObject
    {
        public int Bias { get; set; }

        public string Description { get; set; }

        public string ID { get; set; }
    }
}
