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
            IEnumerable<XElement> Bonuses = contract.Element("Bonuses")?.Elements();
            if(Bonuses is null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                foreach (var bonus in Bonuses)
                    if (Enum.TryParse(bonus.Attribute("Name")?.Value, out BonusType bt))
                        bonuses.Add(new ContractBonus()
                        {
                            Value = Convert.ToInt32(bonus.Value),
                            Type = bt
                        });
            }
            return bonuses;
        }
    }
}
