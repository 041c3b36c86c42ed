namespace ModulePublication
{
    using CALLABEX.IS.Janus;
    using NetworkConfigModuleLibrary;

    /// <summary>
    /// The ConfigModule attribute gives NetworkConfigModule the name "NetworkConfig"; the subclass
    /// adds nothing else.
    /// </summary>
    [ConfigModule("NetworkConfig")]
    public class NetworkConfigModulePublication : NetworkConfigModule
    {
        public NetworkConfigModulePublication()
            : base()
        {
        }
    }
}
