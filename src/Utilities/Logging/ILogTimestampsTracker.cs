/*
 * Gives the timestamps the logger has recorded.
 */
using System.Collections.Generic;

namespace DeepL.Utilities.Logging;

public interface ILogTimestampsTracker
{
    IEnumerable<ITimestamp> LoggedTimestamps { get; }
}
