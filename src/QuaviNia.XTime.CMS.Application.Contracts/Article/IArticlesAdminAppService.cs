/*
 * Admin contract for articles: fetch one or a filtered page, create, update, change status, top or
 * hot flags, count a view and delete. Every operation except paging and creation is keyed by
 * article id.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Admin.Article;

public interface IArticlesAdminAppService : IApplicationService
{
    Task<ArticlesDto> GetAsync(Guid id);

    /// <summary>
    /// Takes no count, unlike the public counter methods, which take an addCount.
    /// </summary>
    Task AddViewCountAsync(Guid id);

    Task<PagedResultDto<ArticlesPageDto>> GetPageAsync(ArticlesPageRequestDto input);

    Task<ArticlesCreateResponseDto> InsertAsync(ArticlesCreateDto input);

    Task<ArticlesUpdateResponseDto> UpdateAsync(Guid id, ArticlesUpdateDto input);

    Task UpdateStatusAsync(Guid id, ArticleStatus status);

    Task UpdateTopAsync(Guid id, bool isTop);

    Task UpdateHotAsync(Guid id, bool isHot);

    Task DeleteAsync(Guid id);
}
