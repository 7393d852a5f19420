// Stand-in for the Google Play Games plug-in: activating it leaves Unity's Social stand-in in charge.
namespace GooglePlayGames;

public class PlayGamesPlatform
{
    public static void Activate()
    {
    }
}
