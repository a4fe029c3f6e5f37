/*
 * Which fighter this client controls online: P1 red, P2 blue.
 */
using UnityEngine;

public enum PlayerSide
{
    P1,
    P2
}
