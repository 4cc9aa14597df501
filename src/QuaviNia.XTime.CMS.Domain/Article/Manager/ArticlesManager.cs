/*
 * Builds and changes article entities in memory. Create takes the site from the channel and fills
 * every editable field, and update loads an existing article and overwrites the same fields. The
 * small Update methods set a flag or add a delta to a counter on an article the caller already
 * holds. None of these methods inserts or updates through a repository, so the caller must persist
 * the returned entity.
 */
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.CMS.Enum.Article;
using QuaviNia.XTime.Site.Common;

namespace QuaviNia.XTime.CMS.Article.Manager;

public class ArticlesManager : DomainService
{
    private readonly IArticlesRepository _articlesRepository;
    private readonly IChannelsRepository _channelsRepository;

    public ArticlesManager(IArticlesRepository articlesRepository, IChannelsRepository channelsRepository)
    {
        _articlesRepository = articlesRepository;
        _channelsRepository = channelsRepository;
    }

    /// <summary>
    /// 创建文章,站点取自频道
    /// </summary>
    public async Task<Articles> CreateAsync(Guid channelId, string title, string subTitle, string authorName, string sourceName,
        string url, string thumb, string shareICO, string seoTitle, string seoKeywords, string seoDescription, string synopsis,
        string code, int virtualViewCount, int virtualShareCount, int virtualFavoriteCount, ArticleStatus status, bool isTop,
        bool isHot, DateTime publishDate, int sort)
    {
        // GetAsync on an ABP repository throws when the id is missing, so an unknown channel stops
        // creation before any article is built.
        var channel = await _channelsRepository.GetAsync(channelId).ConfigureAwait(false);
        // SiteId is copied from the channel, so a new article starts in its channel's site.
        var article = new Articles { SiteId = channel.SiteId, ChannelId = channelId };
        return Set(article, title, subTitle, authorName, sourceName, url, thumb, shareICO, seoTitle, seoKeywords, seoDescription,
            synopsis, code, virtualViewCount, virtualShareCount, virtualFavoriteCount, status, isTop, isHot, publishDate, sort);
    }

    /// <summary>
    /// 修改文章
    /// </summary>
    public async Task<Articles> UpdateAsync(Guid id, string title, string subTitle, string authorName, string sourceName,
        string url, string thumb, string shareICO, string seoTitle, string seoKeywords, string seoDescription, string synopsis,
        string code, int virtualViewCount, int virtualShareCount, int virtualFavoriteCount, ArticleStatus status, bool isTop,
        bool isHot, DateTime publishDate, int sort)
    {
        // Only the fields in Set are overwritten. SiteId and ChannelId keep their stored values,
        // so update never moves an article to another channel or site.
        var article = await _articlesRepository.GetAsync(id).ConfigureAwait(false);
        return Set(article, title, subTitle, authorName, sourceName, url, thumb, shareICO, seoTitle, seoKeywords, seoDescription,
            synopsis, code, virtualViewCount, virtualShareCount, virtualFavoriteCount, status, isTop, isHot, publishDate, sort);
    }

    /// <summary>
    /// The flag methods change the given instance and return that same instance in a completed
    /// task.
    /// </summary>
    public Task<Articles> UpdateStatusAsync(Articles article, ArticleStatus status)
    {
        article.Status = status;
        return Task.FromResult(article);
    }

    public Task<Articles> UpdateTopAsync(Articles article, bool isTop)
    {
        article.IsTop = isTop;
        return Task.FromResult(article);
    }

    public Task<Articles> UpdateHotAsync(Articles article, bool isHot)
    {
        article.IsHot = isHot;
        return Task.FromResult(article);
    }

    /// <summary>
    /// Counters add addCount, so CommentCount 5 with addCount -2 becomes 3. No lower bound is
    /// applied, and in an unchecked context a sum past int.MaxValue wraps to a negative value.
    /// </summary>
    public Task<Articles> UpdateCommentCountAsync(Articles article, int addCount)
    {
        article.CommentCount += addCount;
        return Task.FromResult(article);
    }

    public Task<Articles> UpdateViewCountAsync(Articles article, int addCount)
    {
        article.ViewCount += addCount;
        return Task.FromResult(article);
    }

    public Task<Articles> UpdateFavoriteCountAsync(Articles article, int addCount)
    {
        article.FavoriteCount += addCount;
        return Task.FromResult(article);
    }

    public Task<Articles> UpdateShareCountAsync(Articles article, int addCount)
    {
        article.ShareCount += addCount;
        return Task.FromResult(article);
    }

    /// <summary>
    /// Used by both create and update, so the two write the same twenty fields in the same way.
    /// Content, categories, tags and the real counters are not touched here.
    /// </summary>
    private static Articles Set(Articles article, string title, string subTitle, string authorName, string sourceName,
        string url, string thumb, string shareICO, string seoTitle, string seoKeywords, string seoDescription, string synopsis,
        string code, int virtualViewCount, int virtualShareCount, int virtualFavoriteCount, ArticleStatus status, bool isTop,
        bool isHot, DateTime publishDate, int sort)
    {
        article.Title = title;
        article.SubTitle = subTitle;
        article.AuthorName = authorName;
        article.SourceName = sourceName;
        article.Url = url;
        article.Thumb = thumb;
        article.ShareICO = shareICO;
        article.SEOTitle = seoTitle;
        article.SEOKeywords = seoKeywords;
        article.SEODescription = seoDescription;
        article.Synopsis = synopsis;
        article.Code = code;
        article.VirtualViewCount = virtualViewCount;
        article.VirtualShareCount = virtualShareCount;
        article.VirtualFavoriteCount = virtualFavoriteCount;
        article.Status = status;
        article.IsTop = isTop;
        article.IsHot = isHot;
        article.PublishDate = publishDate;
        article.Sort = sort;
        return article;
    }
}
