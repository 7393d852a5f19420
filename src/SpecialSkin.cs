/// <summary>
/// The special skins, each value the id of its skin.
/// </summary>
public enum SpecialSkin
{
    WinMini = 1001,
    WinMini2 = 1002,
    WinMini3 = 1003,
    Advertisement = 1004,
    Share = 1005,
    Stars = 1006,
    Ball = 1007,
    Mission = 1008,
    Trophy = 1009,
    Rocket2018 = 1010
}
