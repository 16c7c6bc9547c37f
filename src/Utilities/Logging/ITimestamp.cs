/*
 * A labelled moment recorded by the logger.
 */
using System;

namespace DeepL.Utilities.Logging;

public interface ITimestamp
{
    string Label { get; }

    DateTimeOffset Stamp { get; }
}
