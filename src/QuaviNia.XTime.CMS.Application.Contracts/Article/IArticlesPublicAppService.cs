/*
 * Public read and counter contract: one article, a filtered page, or the newest page of a site,
 * plus four methods that change the comment, view, favorite and share counts by addCount.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using QuaviNia.XTime.CMS.Article.Public.Dtos;

namespace QuaviNia.XTime.CMS.Public.Article;

public interface IArticlesPublicAppService : IApplicationService
{
    Task<ArticlesDto> GetAsync(Guid id);

    Task<PagedResultDto<ArticlesPageDto>> GetPageAsync(ArticlesPageRequestDto input);

    Task<PagedResultDto<ArticlesPageDto>> GetPageNewestAsync(ArticlesNewestPageRequestDto input);

    /// <summary>
    /// The matching ArticlesManager methods add addCount with +=, so a negative value lowers the
    /// count.
    /// </summary>
    Task UpdateCommentCountAsync(Guid id, int addCount);

    Task UpdateViewCountAsync(Guid id, int addCount);

    Task UpdateFavoriteCountAsync(Guid id, int addCount);

    Task UpdateShareCountAsync(Guid id, int addCount);
}
