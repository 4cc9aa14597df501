/*
 * AutoMapper profile for the public article DTOs: Articles entities map one way into a detail DTO
 * and a page DTO.
 */
using AutoMapper;
using QuaviNia.XTime.CMS.Article.Public.Dtos;

namespace QuaviNia.XTime.CMS;

public class CMSPublicApplicationAutoMapperProfile : Profile
{
    public CMSPublicApplicationAutoMapperProfile()
    {
        // This ArticlesDto comes from the Public.Dtos namespace and is a different type from the
        // admin one.
        CreateMap<Article.Articles, ArticlesDto>(MemberList.Source);
        CreateMap<Article.Articles, ArticlesPageDto>(MemberList.Source);
    }
}
