/*
 * A site entity with its name, plus its generic repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

public class Sites : Entity<Guid>
{
    public string Name { get; set; }
}

public interface ISitesRepository : IRepository<Sites, Guid>
{
}
