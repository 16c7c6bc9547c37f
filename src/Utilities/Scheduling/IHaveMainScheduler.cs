/*
 * Gives the scheduler that work for the main thread runs on.
 */
using System.Reactive.Concurrency;

namespace DeepL.Utilities.Scheduling;

public interface IHaveMainScheduler
{
    IScheduler MainScheduler { get; }
}
