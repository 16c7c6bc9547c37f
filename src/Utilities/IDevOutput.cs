using System;

namespace DeepL.Utilities;

/// <summary>
/// The app's developer log lines.
/// </summary>
public interface IDevOutput
{
    IObservable<string> ObserveOutput { get; }
}
