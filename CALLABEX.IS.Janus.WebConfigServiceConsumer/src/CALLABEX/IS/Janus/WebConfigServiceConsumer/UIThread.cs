/*
 * Keeps a Dispatcher assigned elsewhere and queues actions on it with BeginInvoke, without waiting
 * for them.
 */
using System;
using System.Windows.Threading;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    public static class UIThread
    {
        public static Dispatcher Dispatcher { get; set; }
        public static void Run(Action a)
        {
            Dispatcher.BeginInvoke(a);
        }
    }
}
