/*
 * Link entity joining a channel to a tag by their ids, with its repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

public class ChannelTags : Entity<Guid>
{
    public Guid ChannelId { get; set; }

    public Guid TagId { get; set; }
}

public interface IChannelTagsRepository : IRepository<ChannelTags, Guid>
{
}
