namespace UIScripts.Screens.V2.Car.Efficiency
{
    /// <summary>The chassis effectiveness parameters; the names are the ChassisParameter lang codes.</summary>
    public enum EfficiencyItemType
    {
        SlowCorners,
        FastCorners,
        Downforce,
        Straights,
    }
}
