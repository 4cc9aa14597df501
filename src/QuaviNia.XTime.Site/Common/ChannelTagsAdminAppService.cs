/*
 * Keeps a channel's links to tags in step with a list of tag ids. Insert adds only the links not
 * already stored, and delete removes the listed ones. Update runs delete on the old list and then
 * insert on the new one, saving after each.
 */
using Volo.Abp.Application.Services;
using QuaviNia.XTime.Site.Common.Admin.Dtos;

namespace QuaviNia.XTime.Site.Common;

public interface IChannelTagsAdminAppService : IApplicationService
{
    Task InsertAsync(ChannelTagsCreateDto input);

    Task DeleteAsync(ChannelTagsCreateDto input);

    Task UpdateAsync(ChannelTagsCreateDto oldInput, ChannelTagsCreateDto newInput);
}

public class ChannelTagsAdminAppService : ApplicationService, IChannelTagsAdminAppService
{
    private readonly IChannelTagsRepository _channelTagsRepository;

    public ChannelTagsAdminAppService(IChannelTagsRepository channelTagsRepository)
    {
        _channelTagsRepository = channelTagsRepository;
    }

    /// <summary>
    /// 添加频道缺少的标签关系
    /// </summary>
    public async Task InsertAsync(ChannelTagsCreateDto input)
    {
        var tagIds = input.Tags.Select(x => x.Id).ToList();
        // Loads only the listed tags that are already linked to this channel.
        var existing = (await _channelTagsRepository.GetListAsync(x => x.ChannelId == input.ChannelId && tagIds.Contains(x.TagId)).ConfigureAwait(false))
            .Select(x => x.TagId);
        // Except yields distinct ids that are not yet linked. With input [A, A, B] and A already
        // stored, only B is inserted. The sequence is lazy and is enumerated inside
        // InsertManyAsync.
        var channelTags = tagIds.Except(existing).Select(tagId => new ChannelTags { ChannelId = input.ChannelId, TagId = tagId });
        await _channelTagsRepository.InsertManyAsync(channelTags, autoSave: true).ConfigureAwait(false);
    }

    /// <summary>
    /// 移除频道的这些标签关系
    /// </summary>
    public async Task DeleteAsync(ChannelTagsCreateDto input)
    {
        var tagIds = input.Tags.Select(x => x.Id).ToList();
        // Deletes by predicate; ids that have no link are simply not matched.
        await _channelTagsRepository.DeleteAsync(x => x.ChannelId == input.ChannelId && tagIds.Contains(x.TagId), autoSave: true).ConfigureAwait(false);
    }

    /// <summary>
    /// A tag present in both lists is deleted and then inserted again as a new row.
    /// </summary>
    public async Task UpdateAsync(ChannelTagsCreateDto oldInput, ChannelTagsCreateDto newInput)
    {
        await DeleteAsync(oldInput).ConfigureAwait(false);
        await InsertAsync(newInput).ConfigureAwait(false);
    }
}
