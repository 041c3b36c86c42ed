using System.Collections.ObjectModel;

namespace WebModuleFeedConfig.Models
{
    /// <summary>
    /// Collection of advanced feed parameters that can reset all their changed flags at once.
    /// </summary>
    public class FeedConfigAdvancedParameterList : ObservableCollection<FeedConfigAdvancedParameter>
    {
        // Resets IsDirty on every parameter in the collection.
        public void ClearDirtyFlags()
        {
            // Only item properties change here, so the collection raises no CollectionChanged
            // event.
            foreach (var arrayMember in this)
            {
                arrayMember.IsDirty = false;
            }
        }
    }
}
