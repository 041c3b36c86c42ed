/*
 * Keeps the menu entries together with the URI mapper built from them, adding and clearing both in
 * step so navigation targets match the menu.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace CALLABEX.IS.Janus.WebConfigConsole.App_Code
{
    public class MenuList
    {
        #region Constructors

        public MenuList()
        {
            Items = new ObservableCollection<MenuEntry>();
            Mapper = new ConfigUriMapper();
        }

        #endregion

        #region Public methods

        public ObservableCollection<MenuEntry> Items { get;protected set; }

        public ConfigUriMapper Mapper { get; protected set; }


        public void AddItem(MenuEntry item)
        {
            Items.Add(item);
            // Items accepts every entry, but the mapper keeps only the first mapping for a given
            // friendly URI.
            Mapper.AddUriMap(item.FriendlyUri, item.UriMap);
        }

        public void Clear()
        {
            Items.Clear();
            Mapper.Clear();
        }

        public MenuEntry FindByFriendlyUri(string sUri)
        {
            // Matches by substring, so "/Users/Edit" finds an entry whose FriendlyUri is "/Users".
            // The first match in insertion order is returned, or null when none matches.
            return (from menuEntry in Items
                    where sUri.Contains(menuEntry.FriendlyUri)
                    select menuEntry).FirstOrDefault();
        }

        #endregion
    }
}
