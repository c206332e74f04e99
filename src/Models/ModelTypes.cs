/*
 * Shared model enums and classes, plus nations and DisplayNation, which looks a nation up by id
 * and finds its flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Models
{
    public enum ContractType { Client, Partner, Work, Paid, Payment, PD, Team }

    public enum TyresType { }

    /// <summary>
    /// Male starts at 1, so a default Gender of 0 names no value.
    /// </summary>
    public enum Gender { Male = 1 }

    public enum Motivated { }

    public enum RandomPresetValues { }

    public enum SalaryCapSlotRole { }

    public enum Section { }

    public class CareerPreferences
    {
    }

    public class ContractPreferences
    {
    }

    public class HistoryStat
    {
    }

    public class TireCoeff
    {
    }

    public class TyreCoeff
    {
    }

    public class Nation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    public class DisplayNation
    {
        public int Id { get; set; }
        public Nation Obj { get; set; }
        public string Name => Obj?.Name;

        public Sprite Flag
        {
            get
            {
                // A flag saved in the runtime's resources under the nation's code wins, converted
                // to a Sprite; otherwise the sprite in Media/FlagsFull named by the code is
                // loaded.
                var texture = App.runtime.Resources.Flags.FirstOrDefault(item => item.Code == Obj?.Code)?.Texture;
                return texture ?? Resources.Load<Sprite>("Media/FlagsFull/" + Obj?.Code);
            }
        }

        public DisplayNation(int id)
        {
            Id = id;
            // An unknown id leaves Obj null, and with it Name.
            Obj = App.memory.Nations.FirstOrDefault(item => item.Id == id);
        }
    }
}
