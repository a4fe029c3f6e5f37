using UnityEngine;

/// <summary>
/// A fighter as picked in character select. Rand (0) is never a fighter. Character select starts
/// player 1 on (PlayerSelect)1, N'Doul, and player 2 on (PlayerSelect)2, K'Seth.
/// </summary>
public enum PlayerSelect
{
    Rand = 0,
    Ndoul = 1,
    Kseth = 2,
    Chain = 3,
    Mech = 4,
    Croc = 5
}
