/*
 * Holds one timeline segment: its ratio, a label and three random bytes used as its background
 * value.
 */
using System;

namespace DeepL.ViewModels.HiddenMenu
{
    public class TimelineSegmentViewModel
    {
        /// <summary>
        /// A single generator shared by all segments, so each new segment gets its own draw.
        /// </summary>
        private static readonly Random random = new Random();

        public TimelineSegmentViewModel(double ratio, string label)
        {
            this.Ratio = ratio;
            var bytes = new byte[3];
            random.NextBytes(bytes);
            this.Background = Tuple.Create(bytes[0], bytes[1], bytes[2]);
            this.Label = label;
        }

        public double Ratio { get; }

        public Tuple<byte, byte, byte> Background { get; }

        public string Label { get; }
    }
}
