/*
 * Public article list row and its queries. Unlike the admin row, each entry carries the full
 * editable fields, real and virtual counters, audit stamps, and linked categories and tags by id
 * and name, but no content. Requests page by a row offset rather than by a page index.
 */
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Article.Public.Dtos;

public class ArticlesPageDto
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
    public int ViewCount { get; set; }
    public int CommentCount { get; set; }
    public int FavoriteCount { get; set; }
    public int ShareCount { get; set; }
    public DateTime CreationTime { get; set; }
    public Guid? CreatorId { get; set; }
    public DateTime? LastModificationTime { get; set; }
    public Guid? LastModifierId { get; set; }
    /// <summary>
    /// Both lists start empty rather than null, so an article with no links serializes as an empty
    /// array.
    /// </summary>
    public List<ArticlesPageDtoCategory> Categories { get; set; } = new();
    public List<ArticlesPageDtoTag> Tags { get; set; } = new();
}

public class ArticlesPageDtoCategory
{
    public Guid Id { get; set; }
    public string Title { get; set; }
}

public class ArticlesPageDtoTag
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

/// <summary>
/// Paging comes from SkipCount and MaxResultCount in the ABP base, which PageBy applies as Skip
/// then Take. For example, SkipCount 20 with MaxResultCount 10 returns rows 21 to 30.
/// </summary>
public class ArticlesPageRequestDto : PagedAndSortedResultRequestDto
{
    public Guid SiteId { get; set; }
    public Guid ChannelId { get; set; }
    public string Title { get; set; }
    public Guid? CategoryId { get; set; }
    public Guid? TagId { get; set; }
}

/// <summary>
/// The newest list is narrowed only by site, with no channel, title, category or tag filter.
/// </summary>
public class ArticlesNewestPageRequestDto : PagedAndSortedResultRequestDto
{
    public Guid SiteId { get; set; }
}
