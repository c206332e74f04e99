/*
 * Two ratings for one tyre parameter, cast to int when computing a project's Level.
 */
namespace Models.Suppliers.Tyre
{
    public class TyreParam
    {
        public ParameterValue Performance { get; set; }
        public ParameterValue WearResistance { get; set; }
    }}
