/*
 * Wraps one Manager record, found by id in App.memory.Managers, and derives its view data from
 * shared global state. Age comes from the current game date, skills and the contract come from
 * in-memory lists, and a custom avatar comes from a runtime image list keyed by the manager id.
 * Most members are recomputed on every read rather than cached. Fix repairs an out-of-range age on
 * a loaded manager and creates skills when none exist.
 */
using Assets.Models.Manager;
using ExtUI;
using GeneratorOfFace;
using Helpers.Save;
using Scenes.Teams.TeamItemEdit;
using System;
using System.Collections.Generic;
using System.Linq;
using UIScripts;
using UnityEngine;

namespace Models.Manager
{
    public class DisplayManager
    {
        public int Id { get; set; }

        public Manager Obj { get; set; }

        public string Name { get => Obj.Name; set => Obj.Name = value; }

        /// <summary>
        /// Measured from the game date plus one week, taking the Year part of the Date difference
        /// with the adjusted Birthday.
        /// </summary>
        public int Age => (App.memory.Date.AddWeeks(1) - new Date(Birthday)).Year;

        public DateTime Birthday
        {
            set => Obj.Birthday = value;
            // A 29 February birthday reads back as the following day; the setter still stores the
            // raw value.
            get
            {
                var date = Obj.Birthday;
                if (date.Month == 2 && date.Day == 29)
                {
                    return date.AddDays(1);
                }

                return Obj.Birthday;
            }
        }

        /// <summary>
        /// An age outside 16..99 is replaced by a birthday built from 1 January of the game year
        /// and a random value from Next(30, 70). Skills are generated only when no skill references
        /// this Id.
        /// </summary>
        public void Fix()
        {
            var age = Age;
            if (age > 99 || age < 16)
            {
                var date = App.memory.Date;
                var plusAge = App.runtime.Rnd.Next(30, 70);
                Birthday = new DateTime(date.Year, 1, 1).Birthday(plusAge);
            }

            if (App.memory.ManagerSkills.Count(x => x.ManagerId == Id) == 0)
            {
                TeamItemManagerEdit.GenerateSkills(this);
            }
        }

        /// <summary>
        /// Set once when the instance is created, so ManagerContract keeps using that year even
        /// after the game date moves on.
        /// </summary>
        public int Year = App.memory.Date.Year;

        /// <summary>
        /// Rebuilt on each access; ToDictionary throws if two skills of one type share this
        /// ManagerId.
        /// </summary>
        public Dictionary<ManagerSkillType, ManagerSkill> ManagerSkills => App.memory.ManagerSkills.Where(x => x.ManagerId == Id)
            .ToDictionary(item => item.Type, item => item);

        public Sprite Icon => Resources.Load<Sprite>("UI/Images/Icons/def/iCharacter");

        public Dictionary<string, int> FaceId
        {
            set => Obj.SetFaceID = value;
            get => Obj.SetFaceID;
        }

        /// <summary>
        /// Picks the first active contract whose StaffId is this Id. It must either be open-ended
        /// (YearEnd 0) for a retiring entry that started by Year, or span Year; the result is null
        /// when none match.
        /// </summary>
        public Models.Person.Staff.DisplayStaffContract ManagerContract => App.memory.StaffContracts
            .Where(item => item.StaffId == Id && item.Active && (item.YearEnd == 0 && item.IsRetire && item.YearStart <= Year || Year.IsBetween(item.YearStart, item.YearEnd)))
            .Select(item => new Models.Person.Staff.DisplayStaffContract(item)).FirstOrDefault();

        /// <summary>
        /// Without a contract or team the avatar colour falls back to white.
        /// </summary>
        public ProfileAvatarProps AvatarProps => new Faces().GetAvatarByID(30,
                Obj.SetFaceID, Professions.Manager, ManagerContract?.Team?.Color ?? Color.white);

        public Helpers.SerializeTexture AvatarImage => ManagersAvatars.FirstOrDefault(item => item.ExternalId == Id)?.Texture;

        /// <summary>
        /// A null texture removes this manager's entry. Otherwise the existing entry's texture is
        /// replaced or a new entry is added, so this method never adds a second entry for the same
        /// Id.
        /// </summary>
        public void SetAvatarImage(Texture2D texture)
        {
            if (texture == null)
            {
                ManagersAvatars.RemoveAll(item => item.ExternalId == Id);
                return;
            }

            var avatar = ManagersAvatars.FirstOrDefault(item => item.ExternalId == Id);
            if (avatar == null)
            {
                ManagersAvatars.Add(new ImageResource { ExternalId = Id, Texture = new Helpers.SerializeTexture(texture) });
                return;
            }

            avatar.Texture = new Helpers.SerializeTexture(texture);
        }

        /// <summary>
        /// Shared by all instances; entries are told apart only by ExternalId.
        /// </summary>
        private static List<ImageResource> ManagersAvatars => App.runtime.Resources.ManagersAvatars;


        /// <summary>
        /// First throws when no manager has this id.
        /// </summary>
        public DisplayManager(int id)
        {
            Id = id;
            Obj = App.memory.Managers.First(item => item.Id == Id);
        }
    }
    public class ManagerContract
    {
        public int Id { get; set; }

        public int ManagerId { get; set; }
        public int TeamId { get; set; }

        public int YearStart { get; set; }

        public int YearEnd { get; set; }

        public bool Active { get; set; }

        public int Salary { get; set; }

    }
}
