/*
 * Admin article list row and its query. The row carries list-level fields without content or
 * counters. The request targets one channel, narrows it by optional flags, status, keyword,
 * category or tag, and pages by a 1-based index.
 */
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Article.Admin.Dtos;

public class ArticlesPageDto
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Thumb { get; set; }
    public string Code { get; set; }
    public DateTime CreationTime { get; set; }
    public Guid? CreatorId { get; set; }
    public bool IsHot { get; set; }
    public bool IsTop { get; set; }
    public DateTime? LastModificationTime { get; set; }
    public DateTime PublishDate { get; set; }
    public int Sort { get; set; }
    public ArticleStatus Status { get; set; }
    public string Synopsis { get; set; }
    public Guid? LastModifierId { get; set; }
    public string AuthorName { get; set; }
    public string SourceName { get; set; }
}

public class ArticlesPageRequestDto
{
    public Guid ChannelId { get; set; }
    public int PageIndex { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public bool? IsTop { get; set; }
    public bool? IsHot { get; set; }
    public ArticleStatus? Status { get; set; }
    public string Keyword { get; set; }
    public Guid? CategoryId { get; set; }
    public Guid? TagId { get; set; }

    /// <summary>
    /// Offset from a 1-based page: PageIndex 3 with PageSize 10 gives (3-1)*10 = 20 rows skipped,
    /// the defaults give 0, and PageIndex 0 gives -10.
    /// </summary>
    public int GetSkipCount() => (PageIndex - 1) * PageSize;
}
