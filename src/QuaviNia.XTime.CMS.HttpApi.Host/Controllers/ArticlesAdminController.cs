/*
 * Exposes the admin article service over HTTP under api/cms/admin/articles. Every action only
 * forwards its arguments to the injected IArticlesAdminAppService. The controller also implements
 * that interface, so its actions match the contract one to one.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.CMS.Admin.Article;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.CMS.Controllers;

[ApiController]
[Route("api/cms/admin/articles")]
public class ArticlesAdminController : ControllerBase, IArticlesAdminAppService
{
    private readonly IArticlesAdminAppService _articlesAdminAppService;

    public ArticlesAdminController(IArticlesAdminAppService articlesAdminAppService)
    {
        _articlesAdminAppService = articlesAdminAppService;
    }

    [HttpGet("{id}")]
    public Task<ArticlesDto> GetAsync(Guid id) => _articlesAdminAppService.GetAsync(id);

    [HttpPost("{id}/view-count")]
    public Task AddViewCountAsync(Guid id) => _articlesAdminAppService.AddViewCountAsync(id);

    /// <summary>
    /// [FromQuery] binds PageIndex, PageSize and the filters from the query string; for example,
    /// ?PageIndex=2&amp;PageSize=20 skips 20 rows.
    /// </summary>
    [HttpGet]
    public Task<PagedResultDto<ArticlesPageDto>> GetPageAsync([FromQuery] ArticlesPageRequestDto input)
        => _articlesAdminAppService.GetPageAsync(input);

    /// <summary>
    /// Under [ApiController], a complex parameter without an attribute is read from the JSON body;
    /// the same holds for input in UpdateAsync.
    /// </summary>
    [HttpPost]
    public Task<ArticlesCreateResponseDto> InsertAsync(ArticlesCreateDto input) => _articlesAdminAppService.InsertAsync(input);

    [HttpPut("{id}")]
    public Task<ArticlesUpdateResponseDto> UpdateAsync(Guid id, ArticlesUpdateDto input)
        => _articlesAdminAppService.UpdateAsync(id, input);

    /// <summary>
    /// A simple parameter that is not in the route is bound from the query string, as in PUT
    /// api/cms/admin/articles/{id}/status?status=1. The top and hot routes read isTop and isHot the
    /// same way.
    /// </summary>
    [HttpPut("{id}/status")]
    public Task UpdateStatusAsync(Guid id, ArticleStatus status) => _articlesAdminAppService.UpdateStatusAsync(id, status);

    [HttpPut("{id}/top")]
    public Task UpdateTopAsync(Guid id, bool isTop) => _articlesAdminAppService.UpdateTopAsync(id, isTop);

    [HttpPut("{id}/hot")]
    public Task UpdateHotAsync(Guid id, bool isHot) => _articlesAdminAppService.UpdateHotAsync(id, isHot);

    [HttpDelete("{id}")]
    public Task DeleteAsync(Guid id) => _articlesAdminAppService.DeleteAsync(id);
}
