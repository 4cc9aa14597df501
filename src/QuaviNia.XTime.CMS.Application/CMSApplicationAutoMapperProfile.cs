/*
 * AutoMapper profile for the app-side article types: infos, categories and actions each map from
 * entity to DTO for reads. Their create DTOs, and the update DTOs for categories and actions, map
 * back onto the entities for writes.
 */
using AutoMapper;
using QuaviNia.XTime.CMS.Article.App.Dtos;

namespace QuaviNia.XTime.CMS;

public class CMSApplicationAutoMapperProfile : Profile
{
    public CMSApplicationAutoMapperProfile()
    {
        CreateMap<Article.ArticleInfos, ArticleInfosDto>();
        CreateMap<ArticleInfosCreateDto, Article.ArticleInfos>(MemberList.Source);

        CreateMap<Article.ArticleCategories, ArticleCategoriesDto>();
        // MemberList.Source makes validation check that each member of the incoming DTO has a
        // target, not that every entity member is filled.
        CreateMap<ArticleCategoriesCreateDto, Article.ArticleCategories>(MemberList.Source);
        CreateMap<ArticleCategoriesUpdateDto, Article.ArticleCategories>(MemberList.Source);

        CreateMap<Article.ArticleActions, ArticleActionsDto>();
        CreateMap<ArticleActionsCreateDto, Article.ArticleActions>(MemberList.Source);
        CreateMap<ArticleActionsUpdateDto, Article.ArticleActions>(MemberList.Source);
    }
}
