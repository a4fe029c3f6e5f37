/*
 * Three maps; SetUpMap switches on the one matching the value.
 */
using UnityEngine;

public enum MapSelect
{
    Palace = 0,
    Cave = 1,
    Oasis = 2
}
