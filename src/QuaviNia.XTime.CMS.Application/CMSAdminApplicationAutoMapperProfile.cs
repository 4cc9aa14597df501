/*
 * AutoMapper profile for the admin article DTOs: Articles entities map one way into the list,
 * create-response and update-response DTOs, and ArticleTags entities map into tag DTOs.
 */
using AutoMapper;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;

namespace QuaviNia.XTime.CMS;

public class CMSAdminApplicationAutoMapperProfile : Profile
{
    public CMSAdminApplicationAutoMapperProfile()
    {
        CreateMap<Article.Articles, ArticlesDto>();
        CreateMap<Article.Articles, ArticlesUpdateResponseDto>(MemberList.Source);
        CreateMap<Article.Articles, ArticlesCreateResponseDto>(MemberList.Source);
        CreateMap<Article.ArticleTags, ArticleTagsDto>(MemberList.Source);
    }
}
