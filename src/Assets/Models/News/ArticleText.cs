/*
 * Declares an article text class with no members.
 */
namespace Assets.Models.News
{
    public class ArticleText
    {
    }
}
