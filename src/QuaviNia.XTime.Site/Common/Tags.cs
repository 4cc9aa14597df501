/*
 * Site-scoped tag entity and repository; ArticleTagsManager looks tags up by SiteId and Name
 * together.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

public class Tags : Entity<Guid>
{
    public Guid SiteId { get; set; }

    public string Name { get; set; }
}

public interface ITagsRepository : IRepository<Tags, Guid>
{
}
