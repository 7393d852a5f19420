/// <summary>
/// The goal of each special skin, by the same name as in SpecialSkin.
/// </summary>
public enum SpecialSkinGoal
{
    WinMini = 3,
    WinMini2 = 7,
    WinMini3 = 14,
    Advertisement = 10,
    Share = 3,
    Stars = 500,
    Ball = 50,
    Mission = 10,
    Trophy = 1,
    Rocket2018 = 1
}
