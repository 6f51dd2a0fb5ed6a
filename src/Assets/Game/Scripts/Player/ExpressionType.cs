/*
 * Kinds of expression bubble a player can show through PlayExpression.
 */
namespace Assets.Game.Scripts.Player
{
    public enum ExpressionType
    {
        Bored,
        Angry,
        Panic
    }
}
