using WaveLib.AudioMixer;

namespace Zenrator
{
    /// <summary>
    /// An item of the line combo box: shows the name and holds the mixer line.
    /// </summary>
    public class MyObject
    {
        private readonly string name;

        public MyObject(string name, MixerLine lineID)
        {
            this.name = name;
            LineID = lineID;
        }

        public MixerLine LineID { get; private set; }

        public override string ToString()
        {
            return name;
        }
    }
}
