/*
 * Wraps a News record found by id in App.memory.Newses, picking its title by the current language
 * setting; NextId gives the id for a new record.
 */
using System.Linq;

namespace Models.News
{
    public class DisplayNews
    {
        public int Id { get; set; }
        public string Language => App.Settings.LanguageSetting.CurrentLanguage;

        /// <summary>
        /// Falls back to the en_EN title; if neither key exists the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public string Title => Obj.Titles.ContainsKey(Language) ? Obj.Titles[Language] : Obj.Titles["en_EN"];

        public bool IsPlayer => Obj.IsPlayer;

        public Date Date => Obj.Date;

        public bool IsView
        {
            get => Obj.IsView;
            set => Obj.IsView = value;
        }
        public static int NextId
        {
            get
            {
                var newses = App.memory.Newses;
                // One past the largest existing id, or 1 for an empty list; for example ids 3 and
                // 7 give 8.
                return newses.Count > 0 ? newses.Max(item => item.Id) + 1 : 1;
            }
        }

        public News Obj { get; set; }

        public DisplayNews(int newsId)
        {
            Id = newsId;
            Obj = App.memory.Newses.First(item => item.Id == Id);
        }
    }
    public class NewsSprite
    {
        public UnityEngine.Sprite Sprite { get; set; }
        public UnityEngine.Color Color { get; set; }
        public UnityEngine.RectOffset Padding { get; set; }
    }
}
