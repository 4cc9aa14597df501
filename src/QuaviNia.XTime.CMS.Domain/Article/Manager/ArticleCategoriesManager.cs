/*
 * Builds one unsaved ArticleCategories link per category id, in input order; duplicate ids give
 * duplicate links.
 */
using Volo.Abp.Domain.Services;

namespace QuaviNia.XTime.CMS.Article.Manager;

public class ArticleCategoriesManager : DomainService
{
    public Task<List<ArticleCategories>> CreateAsync(Guid articleId, List<Guid> categoryIds)
    {
        return Task.FromResult(categoryIds.Select(x => new ArticleCategories { ArticleId = articleId, CategoryId = x }).ToList());
    }
}
