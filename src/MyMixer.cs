using WaveLib.AudioMixer;

namespace Zenrator
{
    /// <summary>
    /// An item of the device combo box: shows the name and holds the mixer device.
    /// </summary>
    public class MyMixer
    {
        private readonly string name;

        public MyMixer(string name, MixerDetail mixer)
        {
            this.name = name;
            Mixer = mixer;
        }

        public MixerDetail Mixer { get; private set; }

        public override string ToString()
        {
            return name;
        }
    }
}
