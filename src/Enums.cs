using System;
using UnityEngine;


/// <summary>
/// Available regions for hosting a (new) room. Set in PhotonNetwork.ConnectToRegion before you connect to the Cloud.
/// </summary>
public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    /// <summary>
    /// au is 5 and none keeps 4, so the codes are not a contiguous range.
    /// </summary>
    au = 5,

	none = 4
}

/// <summary>
/// Available cloud regions as flag-set. Useful to define a white-list of regions to ping.
/// </summary>
[Flags]
public enum CloudRegionFlag
{
    /// <summary>
    /// Each region is its own bit, so a white-list combines them with |; eu | jp is 9.
    /// </summary>
    eu    = 1,
    us    = 2,
    asia  = 4,
    jp    = 8,
    au    = 16,
}
