/*
 * Exposes the public article service under api/cms/articles. It forwards every action unchanged to
 * the injected IArticlesPublicAppService, whose contract the controller also implements.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.CMS.Article.Public.Dtos;
using QuaviNia.XTime.CMS.Public.Article;

namespace QuaviNia.XTime.CMS.Controllers;

[ApiController]
[Route("api/cms/articles")]
public class ArticlesPublicController : ControllerBase, IArticlesPublicAppService
{
    private readonly IArticlesPublicAppService _articlesPublicAppService;

    public ArticlesPublicController(IArticlesPublicAppService articlesPublicAppService)
    {
        _articlesPublicAppService = articlesPublicAppService;
    }

    [HttpGet("{id}")]
    public Task<ArticlesDto> GetAsync(Guid id) => _articlesPublicAppService.GetAsync(id);

    [HttpGet]
    public Task<PagedResultDto<ArticlesPageDto>> GetPageAsync([FromQuery] ArticlesPageRequestDto input)
        => _articlesPublicAppService.GetPageAsync(input);

    /// <summary>
    /// Literal route segments rank above the {id} parameter, so GET api/cms/articles/newest reaches
    /// this action rather than GetAsync.
    /// </summary>
    [HttpGet("newest")]
    public Task<PagedResultDto<ArticlesPageDto>> GetPageNewestAsync([FromQuery] ArticlesNewestPageRequestDto input)
        => _articlesPublicAppService.GetPageNewestAsync(input);

    /// <summary>
    /// addCount comes from the query string, as in PUT
    /// api/cms/articles/{id}/comment-count?addCount=1; when it is absent it binds as 0. The other
    /// count routes read addCount the same way.
    /// </summary>
    [HttpPut("{id}/comment-count")]
    public Task UpdateCommentCountAsync(Guid id, int addCount) => _articlesPublicAppService.UpdateCommentCountAsync(id, addCount);

    [HttpPut("{id}/view-count")]
    public Task UpdateViewCountAsync(Guid id, int addCount) => _articlesPublicAppService.UpdateViewCountAsync(id, addCount);

    [HttpPut("{id}/favorite-count")]
    public Task UpdateFavoriteCountAsync(Guid id, int addCount) => _articlesPublicAppService.UpdateFavoriteCountAsync(id, addCount);

    [HttpPut("{id}/share-count")]
    public Task UpdateShareCountAsync(Guid id, int addCount) => _articlesPublicAppService.UpdateShareCountAsync(id, addCount);
}
