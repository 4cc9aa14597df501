/*
 * Turns tag names into article-tag links for one article and site. It returns ArticleTags that are
 * not yet saved; the only rows written here are new Tags.
 */
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Site.Common;

namespace QuaviNia.XTime.CMS.Article.Manager;

public class ArticleTagsManager : DomainService
{
    private readonly ITagsRepository _tagsRepository;

    public ArticleTagsManager(ITagsRepository tagsRepository)
    {
        _tagsRepository = tagsRepository;
    }

    /// <summary>
    /// 按名称取站点的标签,没有则添加;每个名称一条文章标签
    /// </summary>
    public async Task<List<ArticleTags>> CreateAsync(Guid articleId, Guid siteId, List<string> tagNames)
    {
        var articleTags = new List<ArticleTags>();
        foreach (var tagName in tagNames)
        {
            // Names match by exact equality as the database compares them. A missing tag is
            // inserted with autoSave, so the row exists for later lookups. A repeated name in the
            // list finds that saved row and yields a second link to the same tag.
            var tag = await _tagsRepository.FirstOrDefaultAsync(x => x.SiteId == siteId && x.Name == tagName).ConfigureAwait(false)
                      ?? await _tagsRepository.InsertAsync(new Tags { SiteId = siteId, Name = tagName }, true).ConfigureAwait(false);
            articleTags.Add(new ArticleTags { ArticleId = articleId, SiteId = siteId, TagId = tag.Id, TagName = tag.Name });
        }

        // An empty tagNames gives an empty list, while a null one throws in the foreach.
        return articleTags;
    }
}
