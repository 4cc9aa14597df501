/*
 * Drives the public article API, which pages articles by site and channel and lets callers grow
 * the real counters. Articles are created through the admin endpoint from CmsTestBase, and every
 * page query carries the seeded site and the News channel.
 */
using System.Net.Http.Json;
using Xunit;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.CMS.Article.Public.Dtos;
using QuaviNia.XTime.CMS.EntityFrameworkCore;

namespace QuaviNia.XTime.CMS.Tests;

public class PublicArticlesTests : CmsTestBase
{
    /// <summary>
    /// Extra filters are appended after both ids, including on /newest, which the newest test shows
    /// ignores the channel.
    /// </summary>
    private Task<PagedResultDto<ArticlesPageDto>> PageAsync(string path, string query = "")
        => Client.GetFromJsonAsync<PagedResultDto<ArticlesPageDto>>($"{path}?SiteId={CMSDbContext.SiteId}&ChannelId={CMSDbContext.NewsChannelId}&{query}");

    [Fact]
    public async Task Get_answers_the_article_with_its_channel_site_categories_tags_and_content()
    {
        var id = (await CreateAsync(NewArticle("Hello", "dotnet", "abp"))).Id;

        var article = await Client.GetFromJsonAsync<ArticlesDto>($"{Public}/{id}");

        Assert.Equal(("Hello", "<p>Hello</p>"), (article.Title, article.Content));
        Assert.Equal(("News", "QuaviNia"), (article.Channel.Title, article.Site.Name));
        Assert.Equal("Tech", Assert.Single(article.Categories).Title);
        Assert.Equal(new[] { "abp", "dotnet" }, article.Tags.Select(x => x.Name).Order());
        await AssertNotFoundAsync(await Client.GetAsync($"{Public}/{Guid.NewGuid()}"));
    }

    [Fact]
    public async Task GetPage_orders_pages_and_filters_a_site_channel()
    {
        var first = NewArticle("Sorted first", "red");
        first.Sort = 5;
        var top = NewArticle("Top");
        top.IsTop = true;
        var hot = NewArticle("Hot", "red");
        hot.IsHot = true;
        hot.CategoryList = new List<Guid> { CMSDbContext.LifeCategoryId };
        var elsewhere = NewArticle("Elsewhere");
        elsewhere.ChannelId = CMSDbContext.NoticeChannelId;
        var red = (await CreateAsync(first)).TagList.Single().Id;
        await CreateAsync(NewArticle("Older"));
        foreach (var input in new[] { top, hot, NewArticle("Newer"), elsewhere })
        {
            await CreateAsync(input);
        }

        var all = await PageAsync(Public);
        var page = await PageAsync(Public, "SkipCount=1&MaxResultCount=2");

        // Higher Sort comes first (5 over the default 0), then top, then hot, then the rest newest
        // created first; Elsewhere sits in another channel.
        Assert.Equal(new[] { "Sorted first", "Top", "Hot", "Newer", "Older" }, all.Items.Select(x => x.Title));
        Assert.Equal(5, page.TotalCount);
        // SkipCount=1 drops Sorted first and MaxResultCount=2 takes Top and Hot, while TotalCount
        // still counts all five.
        Assert.Equal(new[] { "Top", "Hot" }, page.Items.Select(x => x.Title));
        // Ho is a partial match that only the Hot title contains.
        Assert.Equal("Hot", Assert.Single((await PageAsync(Public, "Title=Ho")).Items).Title);
        Assert.Equal("Hot", Assert.Single((await PageAsync(Public, $"CategoryId={CMSDbContext.LifeCategoryId}")).Items).Title);
        var tagged = await PageAsync(Public, $"TagId={red}");
        Assert.Equal(new[] { "Sorted first", "Hot" }, tagged.Items.Select(x => x.Title));
        // Page items carry their own tags and categories: each red item has just that tag, and the
        // categories follow item order.
        Assert.All(tagged.Items, x => Assert.Equal("red", Assert.Single(x.Tags).Name));
        Assert.Equal(new[] { "Tech", "Life" }, tagged.Items.Select(x => Assert.Single(x.Categories).Title));
    }

    [Fact]
    public async Task GetPageNewest_lists_all_channels_of_the_site_most_recently_edited_first()
    {
        var edited = (await CreateAsync(NewArticle("Edited"))).Id;
        var notice = NewArticle("Notice");
        notice.ChannelId = CMSDbContext.NoticeChannelId;
        await CreateAsync(notice);
        await CreateAsync(NewArticle("Plain"));
        // Setting top edits Edited last, which lifts it above the later-created Plain and Notice.
        await SendAsync(HttpMethod.Put, $"{Admin}/{edited}/top?isTop=true");

        var all = await PageAsync($"{Public}/newest");
        var page = await PageAsync($"{Public}/newest", "SkipCount=1&MaxResultCount=1");

        // Notice comes from the other channel yet is listed; the unedited articles follow newest
        // created first.
        Assert.Equal(new[] { "Edited", "Plain", "Notice" }, all.Items.Select(x => x.Title));
        // TotalCount 3 spans both channels.
        Assert.Equal((3, "Plain"), (page.TotalCount, Assert.Single(page.Items).Title));
    }

    [Fact]
    public async Task The_counters_grow_by_addCount()
    {
        var id = (await CreateAsync(NewArticle("Counted"))).Id;

        await SendAsync(HttpMethod.Put, $"{Public}/{id}/comment-count?addCount=2");
        await SendAsync(HttpMethod.Put, $"{Public}/{id}/view-count?addCount=3");
        await SendAsync(HttpMethod.Put, $"{Public}/{id}/favorite-count?addCount=4");
        await SendAsync(HttpMethod.Put, $"{Public}/{id}/share-count?addCount=5");
        // Share calls of 5 and 1 sum to 6, so addCount is added to the stored value rather than
        // written over it.
        await SendAsync(HttpMethod.Put, $"{Public}/{id}/share-count?addCount=1");
        var article = await Client.GetFromJsonAsync<ArticlesDto>($"{Public}/{id}");

        Assert.Equal((2, 3, 4, 6), (article.CommentCount, article.ViewCount, article.FavoriteCount, article.ShareCount));
    }
}
