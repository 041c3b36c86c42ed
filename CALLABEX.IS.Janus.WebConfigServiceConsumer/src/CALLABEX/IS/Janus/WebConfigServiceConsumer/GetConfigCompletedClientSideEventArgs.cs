/*
 * Carries a GetConfig reply as client-side module values, together with the call's error, cancel
 * flag and user state.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// A GetConfig reply translated to client-side module values.
    /// </summary>
    public class GetConfigCompletedClientSideEventArgs : AsyncCompletedEventArgs
    {
        public GetConfigCompletedClientSideEventArgs(ObservableCollection<ConfigModuleParameters> result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            // Unlike CompletedEventArgs<T>, this Result can be read even when Error is set.
            Result = result;
        }

        public ObservableCollection<ConfigModuleParameters> Result { get; private set; }
    }
}
