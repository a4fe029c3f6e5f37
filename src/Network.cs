/*
 * Network modes; GameplayController treats every value except Offline as online.
 */
using UnityEngine;

public enum Network
{
    Offline,
    Online,
    Server
}
