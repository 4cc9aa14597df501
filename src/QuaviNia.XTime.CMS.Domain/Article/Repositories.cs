/*
 * Repository interfaces for the article entities and categories; each adds nothing to ABP's
 * generic IRepository keyed by Guid.
 */
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.CMS.Article;

public interface IArticlesRepository : IRepository<Articles, Guid>
{
}

public interface IArticleInfosRepository : IRepository<ArticleInfos, Guid>
{
}

public interface IArticleCategoriesRepository : IRepository<ArticleCategories, Guid>
{
}

public interface IArticleTagsRepository : IRepository<ArticleTags, Guid>
{
}

public interface IArticleActionsRepository : IRepository<ArticleActions, Guid>
{
}

public interface ICategoriesRepository : IRepository<Categories, Guid>
{
}
