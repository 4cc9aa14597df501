/*
 * Full admin view of one article: its editable fields, real interaction counters, audit stamps,
 * body content, and the channel, site, user, categories and tags it belongs to. Each nested type
 * holds just an id and a title or name.
 */
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Article.Admin.Dtos;

public class ArticlesDto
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
    /// <summary>
    /// The virtual counters are plain values written by ArticlesManager.Set. They stay separate
    /// from ViewCount, ShareCount and FavoriteCount, which ArticlesManager changes only by adding
    /// deltas.
    /// </summary>
    public int VirtualViewCount { get; set; }
    public int VirtualShareCount { get; set; }
    public int VirtualFavoriteCount { get; set; }
    public ArticleStatus Status { get; set; }
    public bool IsTop { get; set; }
    public bool IsHot { get; set; }
    public DateTime PublishDate { get; set; }
    public int Sort { get; set; }
    public int ViewCount { get; set; }
    public int CommentCount { get; set; }
    public int FavoriteCount { get; set; }
    public int ShareCount { get; set; }
    public DateTime CreationTime { get; set; }
    public Guid? CreatorId { get; set; }
    /// <summary>
    /// Null when no modification has been recorded.
    /// </summary>
    public DateTime? LastModificationTime { get; set; }
    public Guid? LastModifierId { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// The nested objects start as empty instances rather than null. An unfilled channel, site or
    /// user therefore shows an empty Guid and a null name.
    /// </summary>
    public ArticlesDtoChannel Channel { get; set; } = new();
    public ArticlesDtoSite Site { get; set; } = new();
    public ArticlesDtoUser User { get; set; } = new();
    public List<ArticlesDtoCategories> Categories { get; set; } = new();
    public List<ArticlesDtoTags> Tags { get; set; } = new();
}

public class ArticlesDtoChannel
{
    public Guid Id { get; set; }
    public string Title { get; set; }
}

public class ArticlesDtoSite
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class ArticlesDtoUser
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class ArticlesDtoCategories
{
    public Guid Id { get; set; }
    public string Title { get; set; }
}

public class ArticlesDtoTags
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
