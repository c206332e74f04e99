/*
 * Stored engine design for one year, tied to its engine company by EngineId and rated on power,
 * reliability, heating and fuel economy.
 */
namespace Models.Suppliers.Engine
{
    public class EngineProject
    {
        public int Id { get; set; }
        public int EngineId { get; set; }
        public int Year { get; set; }
        public ParameterValue Power { get; set; }
        public ParameterValue Reliability { get; set; }
        public ParameterValue Heating { get; set; }
        public ParameterValue FuelEconomy { get; set; }
    }
}
