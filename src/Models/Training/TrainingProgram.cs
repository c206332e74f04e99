/*
 * Describes a training program's cost, condition type and points per lap; its display name is
 * looked up from LangCode and is not serialized.
 */
using ExtUI;
using Helpers;
using Newtonsoft.Json;

namespace Models.Training
{
    public class TrainingProgram
    {
        public int ID { get; set; }

        [JsonIgnore]
        public string Name => LangHelper.GetPhrase("TrainingNames", LangCode).LineBreaks();

        public string LangCode { get; set; }

        public int Cost { get; set; }

        public ConditionType ConditionType { get; set; }

        public double PointsPerLap { get; set; }
    }
}
