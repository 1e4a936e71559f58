using ExitGames.Client.Photon;

/// <summary>
/// Currently available cloud regions.
/// </summary>
public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    /// <summary>
    /// The values are not in declaration order (au is 5, none is 4), so do not rely on order or
    /// contiguity.
    /// </summary>
    au = 5,
    none = 4 // this is for the best-region setting only (a region code is needed for no ping calculation)
}


/// <summary>
/// Region codes to use with the Cluster Region Endpoint (NameServer).
/// </summary>
[System.Flags]
public enum CloudRegionFlag
{
    /// <summary>
    /// Each region is a power of two so regions can be combined, e.g. eu | us = 0x3.
    /// </summary>
    eu = 0x1,
    us = 0x2,
    asia = 0x4,
    jp = 0x8,
    au = 0x10,
}
