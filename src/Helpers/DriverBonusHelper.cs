/*
 * Reads contract bonuses from XML into a list of typed values.
 */
using Models.Person.Driver;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Helpers
{
    public static class DriverBonusHelper
    {
        public static List<ContractBonus> GetBonusList(XElement contract)
        {
            List<ContractBonus> bonuses = new List<ContractBonus>();
            IEnumerable<XElement> bonusElements = contract.Element("Bonuses")?.Elements();
            // A contract with no Bonuses element throws; an empty Bonuses element gives an empty
            // list.
            if(bonusElements is null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                // Entries whose Name is not a BonusType are skipped; non-numeric text makes
                // Convert.ToInt32 throw.
                foreach (var bonus in bonusElements)
                    if (Enum.TryParse(bonus.Attribute("Name")?.Value, out BonusType bonusType))
                        bonuses.Add(new ContractBonus()
                        {
                            Value = Convert.ToInt32(bonus.Value),
                            Type = bonusType
                        });
            }
            return bonuses;
        }
    }
}
