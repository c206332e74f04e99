/*
 * Saved look of a team's car: model and livery numbers, named colors, sponsor entries and the oval
 * colors. Team keeps these per integer key in CarModelHistories.
 */
using Models.Sponsor;
using System;
using System.Collections.Generic;

namespace Models.Team
{
    public class CarModelHistory
    {
        public int CarModel { get; set; } = 1;

        public int Livery { get; set; } = 2;

        /// <summary>
        /// Starts as an empty dictionary, as does SponsorContracts below, so new records can be
        /// filled without null checks.
        /// </summary>
        public Dictionary<string, string> Colors { get; set; } = new Dictionary<string, string>();

        public List<Tuple<string, int, SponsorColorType>> SponsorContracts { get; set; } = new List<Tuple<string, int, SponsorColorType>>();

        public string CarOvalBgColor { get; set; }

        public string CarOvalTextColor { get; set; }
    }
}
