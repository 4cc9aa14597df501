/*
 * App-side article DTO types that declare no members, so each serializes as an empty JSON object.
 */
namespace QuaviNia.XTime.CMS.Article.App.Dtos;

public class ArticleInfosDto
{
}

public class ArticleInfosCreateDto
{
}

public class ArticleCategoriesDto
{
}

public class ArticleCategoriesCreateDto
{
}

public class ArticleCategoriesUpdateDto
{
}

public class ArticleActionsDto
{
}

public class ArticleActionsCreateDto
{
}

public class ArticleActionsUpdateDto
{
}
