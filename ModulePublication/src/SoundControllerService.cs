/*
 * Subclasses SoundController with an empty body and tags it through RegisteredService with the
 * ISoundController type, so every member is inherited.
 */
namespace ModulePublication
{
    using System.Threading;

    using CALLABEX.IS.Janus;
    
    using Timer = System.Timers.Timer;
    using ConfigModuleUtilsLibrary;
    using AudioConfigModuleLibrary;
    using SoundConfigModuleLibrary;

    [RegisteredService(typeof(ISoundController))]
    public class SoundControllerService : SoundController
    {
    }
}
