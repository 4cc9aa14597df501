/*
 * Declares the article application services. The five plain ones add no members to
 * IApplicationService, while the two admin ones attach, remove or replace an article's categories
 * and tags.
 */
using Volo.Abp.Application.Services;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;

namespace QuaviNia.XTime.CMS.Article;

public interface IArticlesAppService : IApplicationService
{
}

public interface IArticleInfosAppService : IApplicationService
{
}

public interface IArticleCategoriesAppService : IApplicationService
{
}

public interface IArticleTagsAppService : IApplicationService
{
}

public interface IArticleActionsAppService : IApplicationService
{
}

public interface IArticleCategoriesAdminAppService : IApplicationService
{
    /// <summary>
    /// ArticleCategoriesCreateDto here is the Admin.Dtos type imported above, not the empty
    /// App.Dtos type of the same name.
    /// </summary>
    Task InsertAsync(ArticleCategoriesCreateDto input);

    Task DeleteAsync(Guid articleId);

    Task Update(ArticleCategoriesCreateDto input);
}

public interface IArticleTagsAdminAppService : IApplicationService
{
    Task<List<ArticleTagsDto>> InsertAsync(ArticleTagsCreateDto input);

    Task DeleteAsync(ArticleTagsDeleteRequestDto input);

    /// <summary>
    /// Returns the tag links that result from the update, as id and name pairs.
    /// </summary>
    Task<List<ArticleTagsDto>> Update(ArticleTagsCreateDto input);
}
