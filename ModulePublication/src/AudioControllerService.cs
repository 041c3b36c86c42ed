/*
 * Subclasses MixerAudioController with an empty body and tags it through RegisteredService with
 * the IAudioController type, so every member is inherited.
 */
namespace ModulePublication
{
    using System.Threading;

    using CALLABEX.IS.Janus;
    
    using Timer = System.Timers.Timer;
    using ConfigModuleUtilsLibrary;
    using AudioConfigModuleLibrary;

    [RegisteredService(typeof(IAudioController))]
    public class AudioControllerService : MixerAudioController
    {
    }
}
