/*
 * Stored news item whose titles are keyed by language code; OfferNews adds the id and kind of the
 * offer it refers to.
 */
using System.Collections.Generic;

namespace Models.News
{
    public class News
    {
        public int Id { get; set; }
        public Dictionary<string, string> Titles { get; set; }
        public bool IsPlayer { get; set; }
        public Date Date { get; set; }
        public bool IsView { get; set; }
    }
    public class OfferNews : News
    {
        public int OfferId { get; set; }
        public OfferTypes OfferType { get; set; }
    }
}
