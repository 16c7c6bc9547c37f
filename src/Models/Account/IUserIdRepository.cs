/*
 * Gives the current user's identifier as a Guid.
 */
using System;

namespace DeepL.Models.Account;

public interface IUserIdRepository
{
    Guid Id { get; }
}
