using UnityEngine;

/// <summary>
/// The five fighters are 0 to 4. Loops stop at TOTALPLAYERS, so XERNOK_MISSLE, after it, gets no
/// reserve lists of its own.
/// </summary>
public enum PlayerID
{
    KSETH,
    NDOUL,
    UNCHAINED,
    XERNOK,
    ZOLWANI,
    TOTALPLAYERS,
    XERNOK_MISSLE
}
