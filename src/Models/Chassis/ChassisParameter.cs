/*
 * Defines two chassis parameter shapes, a display form that carries a base value and a stored
 * form. Both resolve their display name from the LangCode in the "ChassisParameters" phrase table.
 */
using Helpers;
using Newtonsoft.Json;

namespace Models.Chassis
{
    public class DisplayChassisParameter
    {
        public string Name => LangHelper.GetPhrase("ChassisParameters", LangCode);
        public string LangCode { get; set; }
        public double BaseValue { get; set; }
        public double Value { get; set; }
        public double LastChange { get; set; }
    }

    public class ChassisParameter
    {
        /// <summary>
        /// JsonIgnore keeps the looked-up name out of saved data, so only LangCode is stored and
        /// the name follows the current language.
        /// </summary>
        [JsonIgnore]
        public string Name => LangHelper.GetPhrase("ChassisParameters", LangCode);
        public string LangCode { get; set; }
        public double Value { get; set; }
        public double LastChange { get; set; }
    }
}
