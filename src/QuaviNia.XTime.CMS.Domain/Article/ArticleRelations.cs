/*
 * Entities tying an article to its body text, categories and tags by Guid ids, plus an actions
 * entity with no fields and the category with its title.
 */
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.CMS.Article;

public class ArticleInfos : Entity<Guid>
{
    public Guid ArticleId { get; set; }

    public string Content { get; set; }
}

public class ArticleCategories : Entity<Guid>
{
    public Guid ArticleId { get; set; }

    public Guid CategoryId { get; set; }
}

public class ArticleTags : Entity<Guid>
{
    public Guid ArticleId { get; set; }

    public Guid SiteId { get; set; }

    public Guid TagId { get; set; }

    /// <summary>
    /// Copy of the tag's name taken when the link is built, stored next to TagId.
    /// </summary>
    public string TagName { get; set; }
}

public class ArticleActions : Entity<Guid>
{
}

public class Categories : Entity<Guid>
{
    public string Title { get; set; }
}
