/*
 * Result of creating an article. It holds the new id, its site and channel, the editable fields
 * that ArticlesManager sets, the body content, and the linked categories and tags. Categories come
 * back as bare ids, while tags come back as id and name pairs.
 */
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Article.Admin.Dtos;

public class ArticlesCreateResponseDto
{
    public Guid Id { get; set; }
    public Guid SiteId { get; set; }
    public Guid ChannelId { get; set; }
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string AuthorName { get; set; }
    public string SourceName { get; set; }
    public string Url { get; set; }
    public string Thumb { get; set; }
    public string ShareICO { get; set; }
    public string SEOTitle { get; set; }
    public string SEOKeywords { get; set; }
    public string SEODescription { get; set; }
    public string Synopsis { get; set; }
    public string Code { get; set; }
    public int VirtualViewCount { get; set; }
    public int VirtualShareCount { get; set; }
    public int VirtualFavoriteCount { get; set; }
    public ArticleStatus Status { get; set; }
    public bool IsTop { get; set; }
    public bool IsHot { get; set; }
    public DateTime PublishDate { get; set; }
    public int Sort { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// Only category ids come back, without titles; the list starts empty rather than null.
    /// </summary>
    public List<Guid> CategoryList { get; set; } = new();
    /// <summary>
    /// Each entry carries the id of the stored tag and its name.
    /// </summary>
    public List<ArticlesCreateResponseDtoTag> TagList { get; set; } = new();
}

public class ArticlesCreateResponseDtoTag
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
