/*
 * Enumerates two colour values, RED and BLUE, with no other members.
 */
using UnityEngine;

public enum ColorID
{
    RED,
    BLUE
}
