/*
 * Stored staff member record, cacheable through ICache, which DisplayStaff wraps to derive age,
 * nation, role, contract and avatar.
 */
using Cache;
using System;
using System.Collections.Generic;

namespace Models.Person.Staff
{
    public class Staff : ICache
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// DisplayStaff treats values of 0 or below as no nation.
        /// </summary>
        public int NationId { get; set; }

        public int RoleId { get; set; }

        public int Reputation { get; set; }

        public string Rank { get; set; }

        public DateTime Birthday { get; set; }

        public Date MakeDecision { get; set; }

        public CareerPreferences CareerPreferences { get; set; }

        /// <summary>
        /// DisplayStaff passes this map to FaceHelper.GetStaffAvatarProps to build the avatar.
        /// </summary>
        public Dictionary<string, int> SetFaceID { get; set; }
    }
}
