/*
 * Pairs a program's language code with wear values keyed by string.
 */
using System.Collections.Generic;

namespace Models.Training
{
    public class TrainingProgramSettings
    {
        public string ProgramLangCode { get; set; }
        public Dictionary<string, double> ComponentsWear { get; set; }
    }
}
