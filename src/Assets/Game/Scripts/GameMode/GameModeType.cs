/*
 * The round rules BaseGameMode switches on; LoadRandomScene draws from all four by number.
 */
namespace Assets.Game.Scripts.GameMode
{
    public enum GameModeType
    {
        EndlessMode,
        CollectionMode,
        DestroyMode,
        OccupyMode
    }
}
