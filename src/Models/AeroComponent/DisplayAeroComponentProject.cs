/*
 * Wraps an AeroComponentProject fetched through the "AeroComponentProject" cache function. It adds
 * a localized name, the component type, the owning team and the team's last project of the same
 * type. Level and the two research flags write straight through to the stored object.
 */
using System;
using System.Linq;
using Helpers;
using Models.Team;

namespace Models.AeroComponent
{
    public class DisplayAeroComponentProject
    {
        public int Id { get; set; }
        
        public AeroComponentProject Obj { get; set; }
        
        public string Name => LangHelper.GetPhrase("AeroComponents", ComponentType.LangCode);

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        
        /// <summary>
        /// Builds a display wrapper for every type in App.memory and keeps the one whose Id
        /// matches; First throws if none does.
        /// </summary>
        public DisplayAeroComponentType ComponentType => App.memory.AeroComponentTypes.Select(item => new DisplayAeroComponentType(item.Id))
                                                                 .First(item => item.Id == Obj.ComponentTypeId);

        public int Level
        {
            get => Obj.Level;
            set => Obj.Level = value;
        }

        public bool InResearch
        {
            get => Obj.InResearch;
            set => Obj.InResearch = value;
        }

        public bool CanBeResumed
        {
            get => Obj.CanBeResumed;
            set => Obj.CanBeResumed = value;
        }

        public DisplayAeroComponentProject UpgradeProject => Team.AeroComponentProjects.LastOrDefault(item => item.ComponentType.Id == ComponentType.Id);

        /// <summary>
        /// True when the team's last project of this component type is another project, e.g. this
        /// project has Id 4 and the last matching one has Id 7.
        /// </summary>
        public bool CanBeUpgrade() => UpgradeProject.Id != Id;

        /// <summary>
        /// A static expression-bodied property, so CacheFactory.Add is called on each access before
        /// the returned function is applied to the id.
        /// </summary>
        private static Func<int, AeroComponentProject> Get => Cache.CacheFactory.Add("AeroComponentProject", App.memory.AeroComponentProjects);

        public DisplayAeroComponentProject(int id)
        {
            Id = id;

            Obj = Get(id);
        }
    }
}
