/*
 * Enum with a single value, VSMode, whose underlying number is 0.
 */
using UnityEngine;

public enum SceneSelect
{
    VSMode
}
