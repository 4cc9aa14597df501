/*
 * A channel entity belonging to one site by SiteId, plus its repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

public class Channels : Entity<Guid>
{
    public Guid SiteId { get; set; }

    public string Title { get; set; }
}

public interface IChannelsRepository : IRepository<Channels, Guid>
{
}
