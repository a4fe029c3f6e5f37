using UnityEngine;

/// <summary>
/// Used as an index into the per-enemy pools; loops stop at TOTALENEMIES.
/// </summary>
public enum EnemyID
{
    HLAMP,
    SINLAMP,
    SEEKERLAMP,
    SANDGOLER,
    CLOUDGOLER,
    GOBBLER,
    HEAD,
    SWORDDJINN,
    VASE,
    TOTALENEMIES
}
