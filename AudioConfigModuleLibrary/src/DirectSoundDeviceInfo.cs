/*
 * Holds the description, identifier and module name of one enumerated device.
 */
using System;

namespace AudioConfigModuleLibrary
{
    public class DirectSoundDeviceInfo
    {
        public string Description { get; set; }

        public Guid Guid { get; set; }

        public string ModuleName { get; set; }
    }
}
