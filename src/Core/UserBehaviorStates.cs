/*
 * Declares plain enums whose members are numbered from zero in declared order, so reordering
 * members changes any number already stored or serialized. PositionGuide switches over
 * TileToTileDirection, TileTypeToTileType and DominoPipsDirection and falls back to a zero offset,
 * Up or identity for values its cases do not list.
 */
namespace DominoStars.Core
{
    /// <summary>
    /// The state of the dominoes, used to track where particular
    /// dominoes are.
    /// </summary>
    [System.Serializable]
    public enum DominoTileState
    {
        InBoneyard,
        InPlayerHand,
        InOpponentHand,
        InLineOfPlay
    }
    
    /// <summary>
    /// Winner of a game.
    /// </summary>
    public enum Winner
    {
        Player,
        Opponent,
        Undecided,
        Tutorial
    }

    public enum TileToTileDirection
    {
        LeftToLeft,
        LeftToUp,
        LeftToDown,
        RightToRight,
        RightToUp,
        RightToDown,
        UpToUp,
        UpToLeft,
        UpToRight,
        DownToDown,
        DownToLeft,
        DownToRight
    }

    public enum TileTypeToTileType
    {
        SingleToSingle,
        SingleToDouble,
        DoubleToSingle
    }

    public enum DominoPipsDirection
    {
        Up,
        Down,
        Left,
        Right
    }

    public enum GamePlayMessage
    {
        PlayerName,
        OpponentName,
        OpponentPass,
        OpponentDrawsFromBoneyard,
    }
}
