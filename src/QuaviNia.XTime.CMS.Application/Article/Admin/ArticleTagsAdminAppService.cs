using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.Article.Manager;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Common.Admin.Dtos;

namespace QuaviNia.XTime.CMS.Article;

/// <summary>
/// Keeps article tag rows and the tag set of channel input.ChannelId in step. Each insert, delete
/// or update of ArticleTags is mirrored through IChannelTagsAdminAppService.
/// </summary>
public class ArticleTagsAdminAppService : CMSAppService, IArticleTagsAdminAppService
{
    private readonly IArticleTagsRepository _articleTagsRepository;
    private readonly ArticleTagsManager     _articleTagsManager;
    private readonly IChannelTagsAdminAppService _channelTagsAdminAppService;

    public ArticleTagsAdminAppService(IArticleTagsRepository articleTagsRepository
        ,ArticleTagsManager articleTagsManager
        ,IChannelTagsAdminAppService channelTagsAdminAppService)
    {
        _articleTagsRepository = articleTagsRepository;
        _articleTagsManager = articleTagsManager;
        _channelTagsAdminAppService = channelTagsAdminAppService;
    }
    
    public async Task<List<ArticleTagsDto>> InsertAsync(ArticleTagsCreateDto input)
    {
        // The manager builds the rows, including TagId. autoSave commits them before the channel
        // is updated.
        var articleTags = await _articleTagsManager.CreateAsync(input.ArticleId, input.SiteId, input.TagNames).ConfigureAwait(false);
        await _articleTagsRepository.InsertManyAsync(articleTags, autoSave: true).ConfigureAwait(false);

        // The channel gets the same TagId and TagName as the saved rows, so both sides name
        // identical tags.
        var tags = articleTags.Select(x => new ChannelTagsCreateDtoTag()
        {
            Id = x.TagId,
            Name = x.TagName
        }).ToList();
        await _channelTagsAdminAppService.InsertAsync(new ()
        {
             ChannelId = input.ChannelId ,
             Tags = tags
        }).ConfigureAwait(false);
        return ObjectMapper.Map<List<ArticleTags>,List<ArticleTagsDto>>(articleTags);
    }

    public async Task DeleteAsync(ArticleTagsDeleteRequestDto input)
    {
        // Rows are read before they are deleted because the channel needs their TagId and TagName.
        // An article with no tags sends an empty list.
        var articleTags = await _articleTagsRepository.GetListAsync(x=>x.ArticleId == input.ArticleId).ConfigureAwait(false);

        var tags = articleTags.Select(x => new ChannelTagsCreateDtoTag()
        {
            Id = x.TagId,
            Name = x.TagName
        }).ToList();
        await _channelTagsAdminAppService.DeleteAsync(new ()
        {
            ChannelId = input.ChannelId ,
            Tags = tags
        }).ConfigureAwait(false);
        await _articleTagsRepository.DeleteAsync(x=> x.ArticleId == input.ArticleId, autoSave: true).ConfigureAwait(false);
    }

    /// <summary>
    /// Replaces the article's whole tag set: all existing rows are deleted, then input.TagNames are
    /// inserted fresh.
    /// </summary>
    public async Task<List<ArticleTagsDto>> Update(ArticleTagsCreateDto input)
    {
        // This snapshot must come before DeleteAsync removes the rows, or it would come back
        // empty.
        var articleTagsOld = await _articleTagsRepository.GetListAsync(x=>x.ArticleId == input.ArticleId).ConfigureAwait(false);
 
        var oldTags =   articleTagsOld.Select(x => new ChannelTagsCreateDtoTag()
        {
            Id = x.TagId,
            Name = x.TagName
        }).ToList();
        
        await DeleteAsync(new ()
        {
            ArticleId = input.ArticleId, 
            ChannelId = input.ChannelId
        }).ConfigureAwait(false);
          
        var articleTags = await InsertAsync(input).ConfigureAwait(false);

        

        var newTags = articleTags.Select(x => new ChannelTagsCreateDtoTag()
        {
            Id = x.TagId,
            Name = x.TagName
        }).ToList();
        
        // Sends both the pre-delete snapshot and the newly inserted tags for the same channel.
        await _channelTagsAdminAppService.UpdateAsync(new ()
        {
            ChannelId = input.ChannelId ,
            Tags = oldTags
        },new ()
        {
            ChannelId = input.ChannelId ,
            Tags = newTags
        }).ConfigureAwait(false);
        return articleTags;
    }
}
