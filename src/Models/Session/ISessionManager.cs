/*
 * Gives the session id and a stream of its changes.
 */
using System;

namespace DeepL.Models.Session;

public interface ISessionManager
{
    Guid SessionId { get; }

    IObservable<Guid> ObserveSessionId { get; }
}
