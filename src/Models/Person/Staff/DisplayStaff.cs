/*
 * Builds a view of one staff member around a Staff record fetched through CacheFactory, deriving
 * age, nation, current contract, championship, skills, role, offers and avatar from App.memory
 * data on each property read. Most derived properties rebuild their result, often constructing
 * further Display objects, every time they are read. Contract and championship lookups are
 * evaluated against the Year field, which defaults to the game year at construction and can be set
 * through the constructor. Avatar textures live in a static list from App.runtime.Resources shared
 * by every instance and matched by ExternalId.
 */
using Cache;
using ExtUI;
using GeneratorOfFace;
using Helpers;
using Helpers.Save;
using Models.Team;
using Models.Weekend;
using System;
using System.Collections.Generic;
using System.Linq;
using UIScripts;
using UnityEngine;

namespace Models.Person.Staff
{
    public class DisplayStaff
    {
        public int Id { get; set; }

        public string Name { get => Obj.Name; set => Obj.Name = value; }

        public Staff Obj { get; set; }

        /// <summary>
        /// Age is the Year part of the difference between the game date moved one week forward and
        /// the adjusted Birthday.
        /// </summary>
        public int Age => (App.memory.Date.AddWeeks(1) - new Date(Birthday)).Year;

        /// <summary>
        /// A 29 February birthday is read as the next day, so 2000-02-29 becomes 2000-03-01; the
        /// setter stores the value unchanged.
        /// </summary>
        public DateTime Birthday { get => Obj.Birthday.Month == 2 && Obj.Birthday.Day == 29 ? Obj.Birthday.AddDays(1) : Obj.Birthday; set => Obj.Birthday = value; }

        public Date MakeDecision { get => Obj.MakeDecision; set => Obj.MakeDecision = value; }

        public int Reputation { get => Obj.Reputation; set => Obj.Reputation = value; }

        public DisplayNation? Nation => Obj.NationId <= 0 ? null : new DisplayNation(Obj.NationId);

        /// <summary>
        /// Takes the first active contract of this staff member where either YearEnd is 0, IsRetire
        /// is set and YearStart is at most Year, or Year passes NumExtensions.IsBetween against
        /// YearStart and YearEnd. With Year 2021, contracts spanning 2020 to 2022, or open-ended
        /// retire contracts from 2019, qualify. The result is null when none qualifies.
        /// </summary>
        public DisplayStaffContract StaffContract => App.memory.StaffContracts
            .Where(item => item.StaffId == Id && item.Active && ((item.YearEnd == 0 && item.IsRetire && item.YearStart <= Year) || NumExtensions.IsBetween(Year, item.YearStart, item.YearEnd, true)))
            .Select(item => new DisplayStaffContract(item))
            .FirstOrDefault();

        /// <summary>
        /// Ignores Active and picks the last contract in list order that belongs to this staff
        /// member and started by Year. Any null contract or team yields null.
        /// </summary>
        public DisplayChampionship Championship => App.memory.StaffContracts
                .Select(item => new DisplayStaffContract(item.Id))
                .LastOrDefault(item => item.Staff.Id == Id && item.YearStart <= Year)
                ?.Team?.Championship;

        /// <summary>
        /// Keyed by skill LangCode; ToDictionary throws ArgumentException if two of this staff
        /// member's skills share a LangCode.
        /// </summary>
        public Dictionary<string, DisplayStaffSkill> StaffSkills => App.memory.StaffSkills
            .Where(x => x.StaffId == Id)
            .Select(x => new DisplayStaffSkill(x.Id))
            .ToDictionary(item => item.LangCode, item => item);

        public DisplayStaffRole StaffRole => new DisplayStaffRole(Obj.RoleId);

        /// <summary>
        /// Lazily filters team staff offers that are active and addressed to this staff member.
        /// </summary>
        public IEnumerable<DisplayTeamStaffOffer> Offers => App.memory.TeamStaffOffers.Where(item => item.CounterpartyId == Id && item.Active).Select(item => new DisplayTeamStaffOffer(item.Id));

        /// <summary>
        /// Uses the colour of the current contract's team, or white when there is no contract or no
        /// team.
        /// </summary>
        public ProfileAvatarProps AvatarProps => FaceHelper.GetStaffAvatarProps(Age, Obj.SetFaceID, Obj.RoleId, StaffContract?.Team?.Color ?? Color.white);

        public SerializeTexture AvatarImage => StaffsAvatars.FirstOrDefault(item => item.ExternalId == Id)?.Texture;

        /// <summary>
        /// A null texture removes every stored avatar for this Id. Otherwise the first matching
        /// entry gets a new SerializeTexture, or a new entry is added when none exists.
        /// </summary>
        public void SetAvatarImage(Texture2D texture)
        {
            if (texture == null)
                StaffsAvatars.RemoveAll(item => item.ExternalId == Id);
            else
            {
                var imageResource = StaffsAvatars.FirstOrDefault(item => item.ExternalId == Id);
                if (imageResource == null)
                    StaffsAvatars.Add(new ImageResource { ExternalId = Id, Texture = new SerializeTexture(texture) });
                else
                    imageResource.Texture = new SerializeTexture(texture);
            }
        }

        public Dictionary<string, int> FaceId { get => Obj.SetFaceID; set => Obj.SetFaceID = value; }

        public CareerPreferences CareerPreferences { get => Obj.CareerPreferences; set => Obj.CareerPreferences = value; }

        /// <summary>
        /// Reads the building condition table under "Building" and "Staffs", then under the
        /// condition type and the role's LangCode, and indexes it by the "Level" skill value as a
        /// string. For example, level 3 looks up key "3". A role absent for that type returns 0,
        /// and a staff member without a "Level" skill throws KeyNotFoundException.
        /// </summary>
        public double Points(ConditionType type)
        {
            var conditions = App.memory.Conditions["Building"]["Staffs"];
            var role = StaffRole.LangCode;
            int level = StaffSkills["Level"].Value.ToInt32();
            if (!conditions[type].TryGetValue(role, out var condition))
                return 0;
            return condition[$"{level}"];
        }

        /// <summary>
        /// Initialised from the game date when the instance is created, so later date changes do
        /// not move it.
        /// </summary>
        public int Year = App.memory.Date.Year;

        private static Func<int, Staff> Get { get => CacheFactory.Add<Staff>("Staff", App.memory.Staffs); }

        private static List<ImageResource> StaffsAvatars { get => App.runtime.Resources.StaffsAvatars; }
        /// <summary>
        /// A given year replaces the default so contract and championship lookups reflect that
        /// season.
        /// </summary>
        public DisplayStaff(int id, int? year = null)
        {
            Id = id;
            Obj = Get(id);
            if (year.HasValue)
                Year = year.Value;
        }
    }
}
