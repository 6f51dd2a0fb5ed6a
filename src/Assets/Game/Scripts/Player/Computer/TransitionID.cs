/*
 * Names the events that move a computer player's AI from one state to another.
 */
namespace Assets.Game.Scripts.Player.Computer
{
    public enum TransitionID
    {
        Insanity,
        NullTarget,
        DiscoveryItem,
        DiscoveryTarget,
        InTheTroubles,
        FollowPathComplete,
        NotFindPath,
        NeedRest,
        CanCollision,
        ContinueFind,
        Recovery
    }
}
