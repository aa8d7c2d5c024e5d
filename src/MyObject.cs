using WaveLib.AudioMixer;

namespace Zenrator
{
    /// <summary>
    /// An item of the line combo box: shows the name and holds the mixer line.
    /// </summary>
    public class MyObject
    {
        private readonly string name;

        public MyObject(string name, MixerLine line)
        {
            this.name = name;
            Line = line;
        }

        public MixerLine Line { get; private set; }

        public override string ToString()
        {
            return name;
        }
    }
}
