/// <summary>
/// Holds the string IDs used for localization
/// </summary>
public class LString
{
    #region String IDs
    /// <summary>
    /// This is the only ID whose value differs from its field name: it is lowercase, so lookups
    /// must use that exact casing.
    /// </summary>
    public static string LANG_ID = "lang_id";
    /// <summary>
    /// Every other ID's value equals its field name, which keeps the code name and the lookup key
    /// in step when adding one.
    /// </summary>
    public static string DRAW = "DRAW";
    public static string BLOCK = "BLOCK";
    public static string ROUND = "ROUND";
    public static string BACKGROUND = "BACKGROUND";
    public static string INSTRUCTIONS = "INSTRUCTIONS";
    public static string OPPONENT = "OPPONENT";
    public static string YOU = "YOU";
    public static string UNLOCKED = "UNLOCKED";
    public static string BONEYARD = "BONEYARD";
    public static string NO_MORE_MOVES_OPPONENT = "NO_MORE_MOVES_OPPONENT";
    public static string NO_MORE_MOVES_PLAYER = "NO_MORE_MOVES_PLAYER";
    public static string PASS_OPPONENT = "PASS_OPPONENT";
    public static string PASS_PLAYER = "PASS_PLAYER";
    public static string DOMINO_WON = "DOMINO_WON";
    public static string DOMINO_LOST = "DOMINO_LOST";
    public static string NEXT_ROUND = "NEXT_ROUND";
    public static string FIRST_PLAYER = "FIRST_PLAYER";
    public static string BONUS100 = "BONUS100";
    public static string INSTR_COMMON = "INSTR_COMMON";
    public static string INSTR_DRAW = "INSTR_DRAW";
    public static string INSTR_BLOCK = "INSTR_BLOCK";
    /// <summary>
    /// WIN, YOU_WIN and YOU_WON are three separate keys, and each needs its own localized entry.
    /// </summary>
    public static string WIN = "WIN";
    public static string YOU_WIN = "YOU_WIN";
    public static string YOU_LOSE = "YOU_LOSE";
    public static string BONUS = "BONUS";
    public static string SCORE = "SCORE";
    public static string CONTINUE = "CONTINUE";
    public static string MENU = "MENU";
    public static string RESTART = "RESTART";
    public static string YES = "YES";
    public static string NO = "NO";
    public static string ARE_YOU_SURE = "ARE_YOU_SURE";
    public static string RESTART_ARE_YOU_SURE = "RESTART_ARE_YOU_SURE";
    public static string NEW_GAME = "NEW_GAME";
    public static string CONTINUE_SAVED = "CONTINUE_SAVED";
    public static string PERFECT_GAME = "PERFECT_GAME";
    public static string TUTORIAL = "TUTORIAL";
    public static string HINT_GAME_GOAL = "HINT_GAME_GOAL";
    public static string TUTORIAL_HINT_NO_TILE_BLOCK = "TUTORIAL_HINT_NO_TILE_BLOCK";
    public static string TUTORIAL_HINT_NO_TILE_DRAW = "TUTORIAL_HINT_NO_TILE_DRAW";
    public static string YOU_WON = "YOU_WON";
    /// <summary>
    /// These two values keep their leading underscore, so any lookup must include it.
    /// </summary>
    public static string _WON = "_WON";
    public static string _LOST = "_LOST";
    #endregion
}
