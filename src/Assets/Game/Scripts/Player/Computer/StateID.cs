/*
 * Identifies each state a computer player's AI can be in.
 */
namespace Assets.Game.Scripts.Player.Computer
{
    public enum StateID
    {
        Wait,
        FindItem,
        FindTarget,
        CollisionTarget,
        Insanity,
        OutTroubles
    }
}
