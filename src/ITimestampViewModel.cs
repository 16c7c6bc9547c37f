/*
 * Describes a labelled timestamp held as a string, which can yield a TimeSpan against another one.
 */
using System;

namespace DeepL.ViewModels.HiddenMenu
{
    public interface ITimestampViewModel
    {
        string Label { get; }
        string Timestamp { get; }

        TimeSpan Subtract(ITimestampViewModel viewModel);
    }
}
