/*
 * Presents one stored TyreOffer by id, linking it to its tyre company and team through new
 * wrappers that are built on each read.
 */
using System.Linq;
using Models.Team;
using UnityEngine;

namespace Models.Suppliers.Tyre
{
    public class DisplayTyreOffer
    {
        public int Id { get; set; }

        public TyreOffer Obj { get; set; }

        public DisplayTyreCompany Tyre => new (Obj.TyreId);

        public DisplayTeam Team => new (Obj.TeamId, null);

        public ContractType Type => Obj.Type;

        public int Cost => Obj.Cost;

        /// <summary>
        /// Taken from the company's current finance each time, not from any value stored on the
        /// offer.
        /// </summary>
        public int Sponsorship => Tyre.Sponsorship;

        public int YearStart => Obj.YearStart;

        public int YearEnd => Obj.YearEnd;

        public bool Active
        {
            get => Obj.Active;
            set => Obj.Active = value;
        }

        public DisplayTyreOffer(int id)
        {
            Id = id;
            // First throws InvalidOperationException when no offer has this id.
            Obj = App.memory.TyreOffers.First(item => item.Id == id);
        }
    }
}
