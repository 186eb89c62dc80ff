/// <summary>
/// Gates content on galnovex.Game.IsUnlocked: while it is false, only levels up to 4 are open, with
/// 3 small or 4 big puzzles; once it is true, every level is open, with 10 small or 23 big puzzles.
/// </summary>
public class GiftManager : Singleton<GiftManager> {

    private readonly int TrySmallPuzzles = 3;
    private readonly int AllSmallPuzzles = 10;
    private readonly int TryBigPuzzles = 4;
    private readonly int AllBigPuzzles = 23;

    private readonly int TryLevels = 4;

    public void Init()
    {

    }
    
    public bool IsLevelOpen(int level)
    {
        return galnovex.Game.IsUnlocked || level <= TryLevels;
    }

    public int GetOpenedPuzzleCount(bool small)
    {
        if(small)
        {
            return galnovex.Game.IsUnlocked ? AllSmallPuzzles : TrySmallPuzzles;
        }

        return galnovex.Game.IsUnlocked ? AllBigPuzzles : TryBigPuzzles;
    }
}
