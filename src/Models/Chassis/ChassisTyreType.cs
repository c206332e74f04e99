/*
 * Describes a tyre compound for a chassis, with its quality and temperature bands; its display
 * name comes from localisation and is left out of JSON.
 */
using System.Collections.Generic;
using Helpers;
using Newtonsoft.Json;

namespace Models.Chassis
{
    public class ChassisTyreType
    {
        public string LangCode { get; set; }
        [JsonIgnore]
        public string Name
        {
            get
            {
                return LangHelper.GetPhrase("TyreType", LangCode);
            }
        }
        public double Quality { get; set; }
        public List<ChassisTemperature> Temperatures { get; set; }
    }
}
