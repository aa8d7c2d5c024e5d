// Stand-in for the endpoint library CoreAudioApi (Windows Core Audio over COM), which no registry
// serves: one active capture endpoint for each recording device of the stand-in sound card
// (SoundCard.cs), whose mute and level are kept when set.
using System.Collections.Generic;
using StandIn;

namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eCapture = 1
    }

    public enum EDeviceState
    {
        DEVICE_STATE_ACTIVE = 1
    }

    public class MMDeviceEnumerator
    {
        public MMDeviceCollection EnumerateAudioEndPoints(EDataFlow dataFlow, EDeviceState stateMask)
        {
            var endpoints = new MMDeviceCollection();
            foreach (KeyValuePair<string, string[]> device in SoundCard.Devices())
            {
                endpoints.Add(new MMDevice());
            }
            return endpoints;
        }
    }

    public class MMDeviceCollection : List<MMDevice>
    {
    }

    public class MMDevice
    {
        public AudioEndpointVolume AudioEndpointVolume { get; } = new AudioEndpointVolume();
    }

    public class AudioEndpointVolume
    {
        public bool Mute { get; set; }

        public float MasterVolumeLevel { get; set; } = -20f;

        public VolumeRange VolumeRange { get; } = new VolumeRange();
    }

    public class VolumeRange
    {
        public float MaxdB => 0f;
    }
}
