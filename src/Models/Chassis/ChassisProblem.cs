/*
 * Describes one chassis problem as a current value compared with an expected value, plus a state.
 * Its localized name fills a phrase template from the "ChassisProblems" table with the gap scaled
 * by 100.
 */
using System;
using ExtUI;
using Newtonsoft.Json;
using System.Collections.Generic;
using Helpers;

namespace Models.Chassis
{
    public class ChassisProblem
    {
        public string LangCode { get; set; }
        public double Value { get; set; }
        public double ExpectedValue { get; set; }
        public ChassisProblemState State { get; set; }
        /// <summary>
        /// Begin is (ExpectedValue - Value)*100 and End is the gap after Value drops by at most
        /// 0.1. For example, Expected 0.5 and Value 0.3 give Begin 20 and End 30.
        /// </summary>
        [JsonIgnore]
        public string Name => LangHelper.GetPhrase("ChassisProblems", LangCode).Format(new Dictionary<string, object> { { "Begin", (ExpectedValue - Value) * 100 }, { "End", (ExpectedValue - (Value - Math.Min(Value, 0.1))) * 100 } });
    }
}
