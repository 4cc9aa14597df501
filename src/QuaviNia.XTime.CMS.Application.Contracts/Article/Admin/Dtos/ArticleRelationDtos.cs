/*
 * Request and result shapes for linking an article to categories and tags: category ids for one
 * article, tag names to attach within a channel and site, the returned tag id and name pairs, and
 * the article and channel pair used for removal.
 */
namespace QuaviNia.XTime.CMS.Article.Admin.Dtos;

public class ArticleCategoriesCreateDto
{
    public Guid ArticleId { get; set; }
    public List<Guid> CategoryIds { get; set; } = new();
}

public class ArticleTagsCreateDto
{
    public Guid ChannelId { get; set; }
    public Guid ArticleId { get; set; }
    public Guid SiteId { get; set; }
    public List<string> TagNames { get; set; } = new();
}

public class ArticleTagsDto
{
    public Guid TagId { get; set; }
    public string TagName { get; set; }
}

public class ArticleTagsDeleteRequestDto
{
    public Guid ArticleId { get; set; }
    public Guid ChannelId { get; set; }
}
