/*
 * Two input kinds, KEYBOARD fixed at 0 and CONTROLLER as 1.
 */
using UnityEngine;

public enum InputDevice
{
    KEYBOARD = 0,
    CONTROLLER
}
