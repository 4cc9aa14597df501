/*
 * Public aliases of the admin article, category and tag shapes, adding no members.
 */
namespace QuaviNia.XTime.CMS.Article.Public.Dtos;

/// <summary>
/// 与后台的文章模型相同
/// </summary>
public class ArticlesDto : Admin.Dtos.ArticlesDto
{
}

public class ArticlesDtoCategories : Admin.Dtos.ArticlesDtoCategories
{
}

public class ArticlesDtoTags : Admin.Dtos.ArticlesDtoTags
{
}
