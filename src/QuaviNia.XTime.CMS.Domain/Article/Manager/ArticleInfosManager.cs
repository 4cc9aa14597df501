/*
 * Keeps an article's body text in a separate ArticleInfos row keyed by ArticleId. Creation only
 * builds that row in memory, while update finds it by article id, replaces the content and saves
 * at once.
 */
using Volo.Abp.Domain.Services;

namespace QuaviNia.XTime.CMS.Article.Manager;

public class ArticleInfosManager : DomainService
{
    private readonly IArticleInfosRepository _articleInfosRepository;

    public ArticleInfosManager(IArticleInfosRepository articleInfosRepository)
    {
        _articleInfosRepository = articleInfosRepository;
    }

    public Task<ArticleInfos> CreateAsync(Guid articleId, string content)
    {
        // Returns an unsaved entity; the caller has to insert it.
        return Task.FromResult(new ArticleInfos { ArticleId = articleId, Content = content });
    }

    /// <summary>
    /// 修改文章内容并保存
    /// </summary>
    public async Task<ArticleInfos> UpdateAsync(Guid articleId, string content)
    {
        // If no row has this ArticleId, FirstOrDefaultAsync gives null and the assignment below
        // throws a NullReferenceException.
        var articleInfo = await _articleInfosRepository.FirstOrDefaultAsync(x => x.ArticleId == articleId).ConfigureAwait(false);
        articleInfo.Content = content;
        // autoSave true writes the change immediately instead of waiting for the unit of work to
        // finish.
        return await _articleInfosRepository.UpdateAsync(articleInfo, true).ConfigureAwait(false);
    }
}
