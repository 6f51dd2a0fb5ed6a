/*
 * The two ways the shop can open: on gold or on cars.
 */
namespace Assets.Game.Scripts.UI
{
    public enum UIShopOpenType
    {
        Gold,
        Car
    }
}
