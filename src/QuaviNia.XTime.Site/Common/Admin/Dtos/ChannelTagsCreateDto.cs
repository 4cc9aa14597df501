/*
 * A channel id and a list of tags; ChannelTagsAdminAppService reads only each tag's Id, never its
 * Name.
 */
namespace QuaviNia.XTime.Site.Common.Admin.Dtos;

public class ChannelTagsCreateDto
{
    public Guid ChannelId { get; set; }

    public List<ChannelTagsCreateDtoTag> Tags { get; set; } = new();
}

public class ChannelTagsCreateDtoTag
{
    public Guid Id { get; set; }

    public string Name { get; set; }
}
