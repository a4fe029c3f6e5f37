using UnityEngine;

/// <summary>
/// Used as a +1/-1 multiplier on speeds. RIGHT is also up when moving vertically.
/// </summary>
public enum Direction
{
    LEFT = -1,
    RIGHT = 1
}
