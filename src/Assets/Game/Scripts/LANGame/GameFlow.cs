namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// Stages of a LAN match. Init is 1, so a new manager's flow (0) differs from Init and
    /// setting Init on start runs it.
    /// </summary>
    public enum GameFlow
    {
        Init = 1,
        Start,
        Game,
        Over
    }
}
