// Stand-in for the mixer library WaveLib.AudioMixer (winmm's mixer API), which no registry serves:
// the recording devices and their lines are those of the stand-in sound card (SoundCard.cs), and
// what is set on a line is kept for the life of the Mixers object.
using System.Collections.Generic;
using StandIn;

namespace WaveLib.AudioMixer
{
    public enum MixerType
    {
        Recording,
        Playback
    }

    public enum Channel
    {
        Uniform
    }

    public class Mixers
    {
        public Mixer Recording { get; } = new Mixer();
    }

    public class Mixer
    {
        private readonly List<MixerLines> lines = new List<MixerLines>();

        public Mixer()
        {
            foreach (KeyValuePair<string, string[]> device in SoundCard.Devices())
            {
                Devices.Add(new MixerDetail(device.Key, Devices.Count));
                var deviceLines = new MixerLines();
                foreach (string name in device.Value)
                {
                    deviceLines.Add(new MixerLine(name));
                }
                lines.Add(deviceLines);
            }
        }

        public List<MixerDetail> Devices { get; } = new List<MixerDetail>();

        public int DeviceId { get; set; }

        /// <summary>The lines of the device that DeviceId names.</summary>
        public MixerLines UserLines
        {
            get { return lines[DeviceId]; }
        }
    }

    public class MixerDetail
    {
        public MixerDetail(string mixerName, int deviceId)
        {
            MixerName = mixerName;
            DeviceId = deviceId;
        }

        public string MixerName { get; }

        public int DeviceId { get; }
    }

    public class MixerLines : List<MixerLine>
    {
    }

    /// <summary>A recording line with a source switch, a volume and a mute.</summary>
    public class MixerLine
    {
        public MixerLine(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool ContainsSelected => true;

        public bool Selected { get; set; }

        public MixerType Direction => MixerType.Recording;

        public bool ContainsVolume => true;

        public Channel Channel { get; set; }

        public int Volume { get; set; } = 32768;

        public int VolumeMax => 65535;

        public bool ContainsMute => true;

        public bool Mute { get; set; }
    }
}
