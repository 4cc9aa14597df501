/*
 * Application service for article infos. It takes its repository through the constructor, keeps it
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

public class ArticleInfosAppService : CMSAppService, IArticleInfosAppService
{
    private readonly IArticleInfosRepository _repository;
    
    public ArticleInfosAppService(IArticleInfosRepository repository)
    {
        _repository = repository;
    }
}
