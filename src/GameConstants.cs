/// <summary>
/// The game's state shared between screens.
/// </summary>
public class GameConstants
{
    public static int currentLevel;
    public static bool isWatchVideoLevel;
    public static bool PlayLevel;
    /// <summary>
    /// The highest normal level index; indices above are robots-war levels.
    /// </summary>
    public const int TotalLevels = 16;
}
