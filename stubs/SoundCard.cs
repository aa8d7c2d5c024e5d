// Stand-in for the sound card (a device): its recording devices and their lines, read from
// soundcard.txt beside the program, or from the file that STANDIN_SOUNDCARD names.
// One device a line, "Device name: line, line, ..."; nothing after the colon is a device
// with no selectable lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    internal static class SoundCard
    {
        /// <summary>The devices in the file's order: Key the device name, Value its lines.</summary>
        public static List<KeyValuePair<string, string[]>> Devices()
        {
            string file = Environment.GetEnvironmentVariable("STANDIN_SOUNDCARD");
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "soundcard.txt");
            }
            var devices = new List<KeyValuePair<string, string[]>>();
            foreach (string entry in File.ReadAllLines(file))
            {
                int colon = entry.IndexOf(':');
                if (colon < 0) continue;
                string[] lines = entry.Substring(colon + 1).Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                devices.Add(new KeyValuePair<string, string[]>(entry.Substring(0, colon).Trim(), Array.ConvertAll(lines, line => line.Trim())));
            }
            return devices;
        }
    }
}
