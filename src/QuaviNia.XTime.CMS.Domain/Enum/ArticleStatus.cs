/*
 * Article publication state; EF Core stores it as its int value, 0 or 1.
 */
namespace QuaviNia.XTime.CMS.Enum.Article;

public enum ArticleStatus
{
    Draft = 0,
    Published = 1
}
