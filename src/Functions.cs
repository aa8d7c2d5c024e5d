using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Zenrator.Properties;

namespace Zenrator
{
    public class Functions
    {
        private int frame = 1;

        /// <summary>
        /// The Zenrator folder inside the user's application-data folder, created when missing and
        /// returned with a trailing separator so that file names can be appended.
        /// </summary>
        public string FileCheck()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenrator");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// True on Windows NT 6.0 (Vista) or later.
        /// </summary>
        public bool IsVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// Letters with diacritics become their base letters, so "Beyoncé" gives "Beyonce".
        /// </summary>
        public string RemoveDiacritics(string text)
        {
            if (text == null) return null;
            var builder = new StringBuilder();
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Breaks the text at spaces into lines of at most width characters. With breakWords, a word
        /// longer than width is split too, so that no line is longer.
        /// </summary>
        public string GetWrappedText(string text, int width, bool breakWords)
        {
            if (text.Length <= width) return text;
            var lines = new List<string>();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string rest = word;
                while (breakWords && rest.Length > width)
                {
                    if (line.Length > 0)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    lines.Add(rest.Substring(0, width));
                    rest = rest.Substring(width);
                }
                if (line.Length == 0)
                {
                    line = rest;
                }
                else if (line.Length + 1 + rest.Length <= width)
                {
                    line += " " + rest;
                }
                else
                {
                    lines.Add(line);
                    line = rest;
                }
            }
            lines.Add(line);
            return string.Join("\n", lines);
        }

        /// <summary>
        /// One step of the spinner: the next of the resources progress1, progress2, ... that exist,
        /// and progress1 again after the last.
        /// </summary>
        public void ImageUpdate(PictureBox pictureBox)
        {
            frame++;
            var image = (Image)Resources.ResourceManager.GetObject("progress" + frame);
            if (image == null)
            {
                frame = 1;
                image = Resources.progress1;
            }
            pictureBox.Image = image;
        }
    }
}
