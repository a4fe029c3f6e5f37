/*
 * Enum of three values, SAW, SQUARE and TRIANGLE, numbered 0 to 2 in order.
 */
using UnityEngine;

public enum VasePatterns
{
    SAW,
    SQUARE,
    TRIANGLE
}
