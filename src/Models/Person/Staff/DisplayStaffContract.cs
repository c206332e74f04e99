/*
 * Wraps a StaffContract, either one passed in directly or one fetched by Id through CacheFactory,
 * and exposes its terms. Active and YearEnd write straight through to the stored record.
 */
using Cache;
using Models.Team;
using System;

namespace Models.Person.Staff
{
    public class DisplayStaffContract
    {
        public int Id { get; set; }

        public StaffContract Obj { get; set; }

        /// <summary>
        /// Builds a fresh DisplayStaff, with its own cache lookup, on every read.
        /// </summary>
        public DisplayStaff Staff => new DisplayStaff(Obj.StaffId);

        /// <summary>
        /// TeamId of 0 or below means no team, giving null.
        /// </summary>
        public DisplayTeam? Team => Obj.TeamId <= 0 ? null : new DisplayTeam(Obj.TeamId);

        public int YearStart => Obj.YearStart;

        public int YearEnd { get => Obj.YearEnd; set => Obj.YearEnd = value; }

        public int Salary => Obj.Salary;

        public int SigningBonus => Obj.SigningBonus;

        public bool IsRetire => Obj.IsRetire;

        public bool Active { get => Obj.Active; set => Obj.Active = value; }

        /// <summary>
        /// Wraps the given record directly with no lookup; DisplayStaff.StaffContract relies on
        /// this for contracts it has already filtered.
        /// </summary>
        public DisplayStaffContract(StaffContract staffContract)
        {
            Id = staffContract.Id;
            Obj = staffContract;
        }

        private static Func<int, StaffContract> Get { get => CacheFactory.Add<StaffContract>("StaffContract", App.memory.StaffContracts); }

        /// <summary>
        /// Resolves the record through the "StaffContract" cache over App.memory.StaffContracts.
        /// </summary>
        public DisplayStaffContract(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
