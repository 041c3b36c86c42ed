/*
 * Keeps a list of network media channels that ends with one spare empty channel for the user to
 * fill in. Items added from outside are placed before the spare. When the spare is first edited, a
 * fresh spare is appended and other empty channels are removed; any later change to a channel, or
 * to the collection outside an insert, also removes empty channels other than the current spare.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SharedTypes;

namespace JanusViewModels
{
    public class NetworkMediaChannels : ObservableCollection<NetworkMediaChannel>
    {
        private NetworkMediaChannel emptyChannel;

        private bool inserting;

        public NetworkMediaChannels()
        {
            this.AddEmptyChannel();
        }

        public void Reset()
        {
            this.Clear();
            this.AddEmptyChannel();
        }

        protected override void InsertItem(int index, NetworkMediaChannel item)
        {
            // An append would land after the spare, so it is moved before the last slot: with 3
            // items, an add at index 3 inserts at 2; on an empty list the index stays 0.
            if (index >= this.Count)
            {
                index = this.Count - 1;
                if (index < 0)
                {
                    index = 0;
                }
            }

            // The base insert raises collection property notifications, and without this flag
            // OnPropertyChanged would run the cleanup and could remove a newly added blank channel
            // at once.
            this.inserting = true;
            try
            {
                base.InsertItem(index, item);
            }
            finally
            {
                this.inserting = false;
            }

            item.PropertyChanged += this.item_PropertyChanged;
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DeleteEarlierBlankChannels();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (!this.inserting)
            {
                this.DeleteEarlierBlankChannels();
            }
        }

        private void AddEmptyChannel()
        {
            this.emptyChannel = new NetworkMediaChannel();
            this.emptyChannel.PropertyChanged += this.emptyChannel_PropertyChanged;
            this.emptyChannel.PropertyChanged += this.item_PropertyChanged;
            // Calling the base insert directly skips the clamp in InsertItem, so the spare goes to
            // the very end, with its handlers attached above instead of in InsertItem.
            base.InsertItem(this.Count, this.emptyChannel);
        }

        private void emptyChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler is unhooked so it fires only once per spare; the old spare stays in the
            // list as a regular channel and keeps item_PropertyChanged.
            this.emptyChannel.PropertyChanged -= this.emptyChannel_PropertyChanged;
            this.AddEmptyChannel();
            this.DeleteEarlierBlankChannels();
        }

        private void DeleteEarlierBlankChannels()
        {
            var blankChannels = new List<NetworkMediaChannel>();
            foreach (NetworkMediaChannel channel in this)
            {
                // The current spare is skipped even when empty, so the list always keeps one blank
                // entry at the end.
                if (channel != this.emptyChannel && channel.IsEmpty)
                {
                    blankChannels.Add(channel);
                }
            }

            // Blank channels are collected first and removed afterwards, because removing items
            // while enumerating the collection would throw.
            while (blankChannels.Count > 0)
            {
                this.Remove(blankChannels.First());
                blankChannels.RemoveAt(0);
            }
        }
    }
}
