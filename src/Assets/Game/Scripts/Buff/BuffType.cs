/*
 * Kinds of effect a buff records in its id field; None is the enum's default value.
 */
namespace Assets.Game.Scripts.Buff
{
    public enum BuffType
    {
        None,
        Reverse
    }
}
