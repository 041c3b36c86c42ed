/*
 * Subclasses DeviceController with no additions and tags it through RegisteredService with the
 * IDeviceController type.
 */
namespace ModulePublication
{
    using System.Threading;
    using CALLABEX.IS.Janus;
    using Timer = System.Timers.Timer;

    using ConfigModuleUtilsLibrary;
    using AudioConfigModuleLibrary;
    
    [RegisteredService(typeof(IDeviceController))]
    public class DeviceControllerService : DeviceController
    {
    }
}
