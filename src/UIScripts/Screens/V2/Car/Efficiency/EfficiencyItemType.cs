/*
 * Names the four kinds of car efficiency item: slow and fast corners, downforce and straights.
 */
namespace UIScripts.Screens.V2.Car.Efficiency
{
    public enum EfficiencyItemType
    {
        SlowCorners,
        FastCorners,
        Downforce,
        Straights,
    }
}
