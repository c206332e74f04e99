/*
 * Names one kind of effect by id and a language key.
 */
using Helpers;

namespace Models.Affects
{
    public class AffectType
    {
        public int Id { get; set; }
        
        public string LangCode { get; set; }
    }
}
