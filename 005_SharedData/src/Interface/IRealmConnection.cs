/*
 * Exposes an open Realm connection and a way to tear it down.
 */
using Realms;

namespace Shared.Data.Interface;

public interface IRealmConnection
{
    Realm Connection { get; }

    void Destroy();
}
