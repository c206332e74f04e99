/*
 * Holds one contract bonus as a BonusType paired with an integer value.
 */
using System;

namespace Models.Person.Driver
{
    public class ContractBonus
    {
        public BonusType Type { get; set; }

        public int Value { get; set; }
    }
}
