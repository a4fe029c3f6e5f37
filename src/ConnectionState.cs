/*
 * Enumerates five connection states, from Disconnected through InitializingApplication.
 */
using UnityEngine;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
