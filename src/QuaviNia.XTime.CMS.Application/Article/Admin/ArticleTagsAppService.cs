/*
 * Application service for article tags. It takes its repository through the constructor, keeps it
 * in a read-only field, and declares nothing else.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Volo.Abp.ObjectMapping;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;

namespace QuaviNia.XTime.CMS.Article;

public class ArticleTagsAppService : CMSAppService, IArticleTagsAppService
{
    private readonly IArticleTagsRepository _repository;
    
    public ArticleTagsAppService(IArticleTagsRepository repository)
    {
        _repository = repository;
    }
}
