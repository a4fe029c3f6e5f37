using UnityEngine;

/// <summary>
/// RANDOM (3) makes the head roll one of the first three.
/// </summary>
public enum HeadShotPatterns
{
    X,
    CROSS,
    SPIRAL,
    RANDOM
}
