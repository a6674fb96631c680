// Stand-in for PUN classic's enums CloudRegionCode (PUN's numbering: the game saves a region as an int),
// PhotonTargets and DisconnectCause.
public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    none = 4,
    cae = 8,
    ru = 11
}

public enum PhotonTargets
{
    All,
    Others
}

public enum DisconnectCause
{
    DisconnectByClientTimeout
}
