// Stand-in for the CoreAudioApi wrapper of Windows Core Audio (MMDevAPI), which no registry serves and which needs
// Windows' audio endpoints. It holds one default playback endpoint whose master volume and mute are kept in memory for
// the life of the process; no sound device of this machine is touched.
namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender
    }

    public enum ERole
    {
        eMultimedia
    }

    public class MMDeviceEnumerator
    {
        static readonly MMDevice render = new MMDevice();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return render;
        }
    }

    public class MMDevice
    {
        readonly AudioEndpointVolume volume = new AudioEndpointVolume();

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return volume; }
        }
    }

    public class AudioEndpointVolume
    {
        float level = 1f;

        public bool Mute { get; set; }

        /// <summary>
        /// 0.0 to 1.0; other values are refused, as the endpoint refuses them.
        /// </summary>
        public float MasterVolumeLevelScalar
        {
            get { return level; }
            set
            {
                if (value < 0f || value > 1f)
                {
                    throw new System.ArgumentOutOfRangeException("value");
                }
                level = value;
            }
        }
    }
}
