/*
 * Maintains the links between one article and its categories. Inserting asks the category manager
 * to build link entities from an article ID and its category IDs, then stores them all in one
 * batch. Deleting removes every link for that article. Updating replaces the whole set by deleting
 * first and inserting second.
 */
using Microsoft.AspNetCore.Identity;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.Article.Manager;
using IdentityUser = Volo.Abp.Identity.IdentityUser;

namespace QuaviNia.XTime.CMS.Article;

public class ArticleCategoriesAdminAppService : CMSAppService, IArticleCategoriesAdminAppService
{
    private readonly IArticleCategoriesRepository _articleCategoriesRepository;
    private readonly ArticleCategoriesManager      _articleCategoriesManager;
    public ArticleCategoriesAdminAppService( IArticleCategoriesRepository articleCategoriesRepository
        ,ArticleCategoriesManager articleCategoriesManager)

    {
        _articleCategoriesRepository = articleCategoriesRepository;
        _articleCategoriesManager = articleCategoriesManager;
    }
    public async Task InsertAsync(ArticleCategoriesCreateDto input)
    {
        var articleCategories =    await _articleCategoriesManager.CreateAsync(input.ArticleId,input.CategoryIds).ConfigureAwait(false);
        // autoSave writes the batch to the database before the call returns.
        await _articleCategoriesRepository.InsertManyAsync(articleCategories, autoSave: true).ConfigureAwait(false);
    }

    public async Task DeleteAsync(Guid articleId)
    {
        await _articleCategoriesRepository.DeleteDirectAsync(x=> x.ArticleId == articleId ).ConfigureAwait(false);
    }

    public async Task Update(ArticleCategoriesCreateDto input)
    {
        // Deleting first means links {A,B} updated with {B,C} end as {B,C}, not {A,B,C}.
        await DeleteAsync(input.ArticleId).ConfigureAwait(false);
        await InsertAsync(input).ConfigureAwait(false);
    }
}
