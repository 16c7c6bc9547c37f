/*
 * Wraps a logged timestamp for display as its label and a round-trip formatted time, and measures
 * the span between two such wrappers.
 */
using System;
using DeepL.Utilities.Logging;

namespace DeepL.ViewModels.HiddenMenu
{
    internal class TimestampViewModel : ITimestampViewModel
    {
        private readonly ITimestamp timestamp;

        public TimestampViewModel(ITimestamp timestamp)
        {
            this.timestamp = timestamp;
            this.Label = this.timestamp.Label;
            // The "o" round-trip format writes the full date and time, with fractional seconds, in
            // ISO 8601 form.
            this.Timestamp = this.timestamp.Stamp.ToString("o");
        }

        public string Label { get; }

        public string Timestamp { get; }

        /// <summary>
        /// Subtracts the other stamp from this one, so a stamp two seconds later than the argument
        /// yields a positive two seconds; null or any other implementation gives TimeSpan.Zero.
        /// </summary>
        public TimeSpan Subtract(ITimestampViewModel viewModel) =>
            viewModel is TimestampViewModel tvm
                ? this.timestamp.Stamp - tvm.timestamp.Stamp
                : TimeSpan.Zero;
    }
}
