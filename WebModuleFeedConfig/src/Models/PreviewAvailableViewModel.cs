/*
 * Backs a preview dialog that keeps the address it was constructed with for binding. It requests
 * nothing from the server, even when the network is available. Its only action closes the dialog
 * with a true result.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using JanusViewModels;
using SilverlightCoreClasses;
using WebModuleFeedConfig.App_Code;

namespace WebModuleFeedConfig.Models
{
    public class PreviewAvailableViewModel : BaseChildWindowViewModel
    {
        public Uri PreviewUri { get; set; }

        public PreviewAvailableViewModel(Uri uri)
        {
            PreviewUri = uri;
        }
        /// <summary>
        /// Viewing a preview needs no restart.
        /// </summary>
        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.none;
        }

        protected override void PopulateFromServer()
        {
            if (IsNetworkAvailable)
            {
                
            }
        }


        public void DoActionOk()
        {
            SetDialogResult(true);
        }

    }
}
