/*
 * Binds each domain repository interface to an EfCoreRepository over CMSDbContext. Every class
 * only passes the context to its base and inherits the generic query, insert, update and delete
 * members.
 */
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using QuaviNia.XTime.CMS.Article;
using QuaviNia.XTime.CMS.User;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.CMS.EntityFrameworkCore;

/// <summary>
/// Implements IArticlesRepository, which ArticlesManager reads with GetAsync when updating.
/// </summary>
public class ArticlesRepository : EfCoreRepository<CMSDbContext, Articles, Guid>, IArticlesRepository
{
    public ArticlesRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

/// <summary>
/// Handles the FirstOrDefaultAsync lookup and autoSaved UpdateAsync of ArticleInfosManager.
/// </summary>
public class ArticleInfosRepository : EfCoreRepository<CMSDbContext, ArticleInfos, Guid>, IArticleInfosRepository
{
    public ArticleInfosRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

public class ArticleCategoriesRepository : EfCoreRepository<CMSDbContext, ArticleCategories, Guid>, IArticleCategoriesRepository
{
    public ArticleCategoriesRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

public class ArticleTagsRepository : EfCoreRepository<CMSDbContext, ArticleTags, Guid>, IArticleTagsRepository
{
    public ArticleTagsRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

public class ArticleActionsRepository : EfCoreRepository<CMSDbContext, ArticleActions, Guid>, IArticleActionsRepository
{
    public ArticleActionsRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

public class CategoriesRepository : EfCoreRepository<CMSDbContext, Categories, Guid>, ICategoriesRepository
{
    public CategoriesRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

public class UsersRepository : EfCoreRepository<CMSDbContext, Users, Guid>, IUsersRepository
{
    public UsersRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

/// <summary>
/// The site-project entities Sites, Channels, Tags and ChannelTags also go through CMSDbContext, so
/// these repositories read the same database as the article ones.
/// </summary>
public class SitesRepository : EfCoreRepository<CMSDbContext, Sites, Guid>, ISitesRepository
{
    public SitesRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

/// <summary>
/// ArticlesManager reads a channel through this repository's interface to take its SiteId.
/// </summary>
public class ChannelsRepository : EfCoreRepository<CMSDbContext, Channels, Guid>, IChannelsRepository
{
    public ChannelsRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

/// <summary>
/// ArticleTagsManager looks up tags by site and name, and inserts missing ones, through this
/// repository's interface.
/// </summary>
public class TagsRepository : EfCoreRepository<CMSDbContext, Tags, Guid>, ITagsRepository
{
    public TagsRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}

/// <summary>
/// Backs the link reads, bulk inserts and predicate deletes of ChannelTagsAdminAppService.
/// </summary>
public class ChannelTagsRepository : EfCoreRepository<CMSDbContext, ChannelTags, Guid>, IChannelTagsRepository
{
    public ChannelTagsRepository(CMSDbContext dbContext) : base(dbContext)
    {
    }
}
