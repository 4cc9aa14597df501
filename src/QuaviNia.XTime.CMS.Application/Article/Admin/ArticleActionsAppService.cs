/*
 * Application service for article actions. It takes its repository through the constructor and
 * keeps it in a read-only field, and declares no other members.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Volo.Abp.ObjectMapping;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;

namespace QuaviNia.XTime.CMS.Article;

public class ArticleActionsAppService : CMSAppService, IArticleActionsAppService
{
    private readonly IArticleActionsRepository _repository;
    
    public ArticleActionsAppService(IArticleActionsRepository repository)
    {
        _repository = repository;
    }
}
