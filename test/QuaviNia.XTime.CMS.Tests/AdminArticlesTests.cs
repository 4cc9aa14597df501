/*
 * Drives the admin article API over HTTP against a real host. xUnit makes a new instance per test,
 * so CmsTestBase gives each test its own host and SQLite file with the seeded site, channels and
 * categories. Articles are created through the POST endpoint. They are then read back through the
 * API, or straight from the tables with Rows to check the separate content row, the category and
 * tag links and the channel tag links.
 */
using System.Net.Http.Json;
using Xunit;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.CMS.Article;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.EntityFrameworkCore;
using QuaviNia.XTime.CMS.Enum.Article;
using QuaviNia.XTime.Site.Common;

namespace QuaviNia.XTime.CMS.Tests;

public class AdminArticlesTests : CmsTestBase
{
    /// <summary>
    /// Tag ids linked to a channel, sorted so comparisons ignore row order.
    /// </summary>
    private List<Guid> ChannelTagIds(Guid channelId)
        => Rows<ChannelTags>(x => x.Where(c => c.ChannelId == channelId)).Select(x => x.TagId).OrderBy(x => x).ToList();

    [Fact]
    public async Task Insert_answers_the_stored_article_with_tag_ids()
    {
        var created = await CreateAsync(NewArticle("Hello", "dotnet", "abp"));

        Assert.NotEqual(Guid.Empty, created.Id);
        Assert.Equal(CMSDbContext.SiteId, created.SiteId);
        Assert.Equal("<p>Hello</p>", created.Content);
        Assert.Equal(new[] { CMSDbContext.TechCategoryId }, created.CategoryList);
        // Response tags come back in the order the names were sent.
        Assert.Equal(new[] { "dotnet", "abp" }, created.TagList.Select(x => x.Name));
        Assert.All(created.TagList, x => Assert.NotEqual(Guid.Empty, x.Id));
        // Content lives in exactly one ArticleInfos row per article, not on the article itself.
        Assert.Equal("<p>Hello</p>", Rows<ArticleInfos>(x => x.Where(i => i.ArticleId == created.Id)).Single().Content);
    }

    [Fact]
    public async Task Get_answers_the_article_with_its_channel_site_categories_tags_and_content()
    {
        var created = await CreateAsync(NewArticle("Hello", "dotnet", "abp"));

        var article = await Client.GetFromJsonAsync<ArticlesDto>($"{Admin}/{created.Id}");

        Assert.Equal("Hello", article.Title);
        Assert.Equal("<p>Hello</p>", article.Content);
        Assert.Equal("News", article.Channel.Title);
        Assert.Equal("QuaviNia", article.Site.Name);
        Assert.Equal("Tech", Assert.Single(article.Categories).Title);
        // Tag order from get is not relied on, so the names are sorted first.
        Assert.Equal(new[] { "abp", "dotnet" }, article.Tags.Select(x => x.Name).Order());
        // A random id matches no article and must answer 404 with an error message.
        await AssertNotFoundAsync(await Client.GetAsync($"{Admin}/{Guid.NewGuid()}"));
    }

    [Fact]
    public async Task GetPage_pages_a_channel_and_applies_each_filter()
    {
        var top = NewArticle("Alpha one", "red");
        top.IsTop = true;
        var hot = NewArticle("Alpha two", "blue");
        hot.IsHot = true;
        hot.Status = ArticleStatus.Published;
        hot.CategoryList = new List<Guid> { CMSDbContext.LifeCategoryId };
        await CreateAsync(top);
        var blue = (await CreateAsync(hot)).TagList.Single().Id;
        await CreateAsync(NewArticle("Beta"));
        // An Alpha title in the Notice channel shows that the ChannelId filter applies together
        // with Keyword.
        var elsewhere = NewArticle("Alpha elsewhere");
        elsewhere.ChannelId = CMSDbContext.NoticeChannelId;
        await CreateAsync(elsewhere);

        async Task<PagedResultDto<ArticlesPageDto>> Page(string query)
            => await Client.GetFromJsonAsync<PagedResultDto<ArticlesPageDto>>($"{Admin}?ChannelId={CMSDbContext.NewsChannelId}&{query}");
        async Task<string> Titles(string query) => string.Join(",", (await Page(query)).Items.Select(x => x.Title).Order());

        // Three News articles at page size 2 leave one item on page 2; with zero-based pages the
        // skip would be 4 and the page would be empty.
        var secondPage = await Page("PageIndex=2&PageSize=2");
        Assert.Equal(3, secondPage.TotalCount);
        Assert.Single(secondPage.Items);
        Assert.Equal("Alpha one,Alpha two", await Titles("Keyword=Alpha"));
        Assert.Equal("Alpha one", await Titles("IsTop=true"));
        Assert.Equal("Alpha two", await Titles("IsHot=true"));
        // Only hot was set to Published, and the status test shows that value 1 means Published.
        Assert.Equal("Alpha two", await Titles("Status=1"));
        Assert.Equal("Alpha two", await Titles($"CategoryId={CMSDbContext.LifeCategoryId}"));
        Assert.Equal("Alpha two", await Titles($"TagId={blue}"));
        // Unknown category or tag ids match nothing instead of being ignored as filters.
        Assert.Equal("", await Titles($"CategoryId={Guid.NewGuid()}"));
        Assert.Equal("", await Titles($"TagId={Guid.NewGuid()}"));
    }

    [Fact]
    public async Task Update_changes_fields_content_and_replaces_category_and_tag_links()
    {
        var created = await CreateAsync(NewArticle("Old", "a", "b"));
        // Links are replaced, not merged: category Tech and tag a go, b stays and c is new.
        var input = new ArticlesUpdateDto
        {
            Title = "New",
            Content = "new content",
            Sort = 7,
            CategoryList = { CMSDbContext.LifeCategoryId },
            TagList = { "b", "c" }
        };

        var response = await Client.PutAsJsonAsync($"{Admin}/{created.Id}", input);
        response.EnsureSuccessStatusCode();
        var article = await Client.GetFromJsonAsync<ArticlesDto>($"{Admin}/{created.Id}");

        Assert.Equal(new[] { "b", "c" }, (await response.Content.ReadFromJsonAsync<ArticlesUpdateResponseDto>()).TagList.Select(x => x.Name));
        Assert.Equal(("New", "new content", 7), (article.Title, article.Content, article.Sort));
        Assert.Equal("Life", Assert.Single(article.Categories).Title);
        Assert.Equal(new[] { "b", "c" }, article.Tags.Select(x => x.Name).Order());
    }

    [Fact]
    public async Task Status_top_and_hot_are_set_and_an_unknown_id_answers_404()
    {
        var id = (await CreateAsync(NewArticle("Flags"))).Id;

        // Each setter reads its value from the query string; SendAsync fails on any non-success
        // code.
        await SendAsync(HttpMethod.Put, $"{Admin}/{id}/status?status=1");
        await SendAsync(HttpMethod.Put, $"{Admin}/{id}/top?isTop=true");
        await SendAsync(HttpMethod.Put, $"{Admin}/{id}/hot?isHot=true");
        var article = await Client.GetFromJsonAsync<ArticlesDto>($"{Admin}/{id}");

        Assert.Equal((ArticleStatus.Published, true, true), (article.Status, article.IsTop, article.IsHot));
        // A null body suffices because the flag travels in the query.
        await AssertNotFoundAsync(await Client.PutAsync($"{Admin}/{Guid.NewGuid()}/top?isTop=true", null));
    }

    [Fact]
    public async Task AddViewCount_adds_one_view()
    {
        var id = (await CreateAsync(NewArticle("Viewed"))).Id;

        // Two posts on a new article give 2, so the count starts at zero and each call adds one.
        await SendAsync(HttpMethod.Post, $"{Admin}/{id}/view-count");
        await SendAsync(HttpMethod.Post, $"{Admin}/{id}/view-count");

        Assert.Equal(2, (await Client.GetFromJsonAsync<ArticlesDto>($"{Admin}/{id}")).ViewCount);
    }

    [Fact]
    public async Task Delete_removes_the_article_its_content_and_its_links()
    {
        var id = (await CreateAsync(NewArticle("Doomed", "x"))).Id;

        await SendAsync(HttpMethod.Delete, $"{Admin}/{id}");

        await AssertNotFoundAsync(await Client.GetAsync($"{Admin}/{id}"));
        Assert.Empty(Rows<ArticleInfos>(x => x.Where(i => i.ArticleId == id)));
        Assert.Empty(Rows<ArticleCategories>(x => x.Where(c => c.ArticleId == id)));
        Assert.Empty(Rows<ArticleTags>(x => x.Where(t => t.ArticleId == id)));
        // A second delete of the same id answers 404 rather than succeeding.
        await AssertNotFoundAsync(await Client.DeleteAsync($"{Admin}/{id}"));
    }

    [Fact]
    public async Task A_tag_name_already_in_the_site_keeps_its_id()
    {
        var first = await CreateAsync(NewArticle("First", "shared"));
        var second = await CreateAsync(NewArticle("Second", "shared", "own"));

        // Tags match by name within the site: shared reuses first's id and own gets a new one,
        // leaving two tag rows.
        Assert.Equal(first.TagList.Single().Id, second.TagList[0].Id);
        Assert.NotEqual(first.TagList.Single().Id, second.TagList[1].Id);
        Assert.Equal(2, Rows<Tags>(x => x).Count);
    }

    [Fact]
    public async Task The_channel_tag_links_follow_insert_update_and_delete()
    {
        var created = await CreateAsync(NewArticle("Linked", "a", "b"));
        var ids = created.TagList.ToDictionary(x => x.Name, x => x.Id);
        // Insert links each of the article's tags to its channel.
        Assert.Equal(new[] { ids["a"], ids["b"] }.Order(), ChannelTagIds(CMSDbContext.NewsChannelId));

        var update = new ArticlesUpdateDto { Title = "Linked", TagList = { "b", "c" } };
        var updated = await Client.PutAsJsonAsync($"{Admin}/{created.Id}", update);
        var c = (await updated.Content.ReadFromJsonAsync<ArticlesUpdateResponseDto>()).TagList.Single(x => x.Name == "c").Id;
        // With one article in the channel, the links follow its current tags: a drops out and c
        // joins.
        Assert.Equal(new[] { ids["b"], c }.Order(), ChannelTagIds(CMSDbContext.NewsChannelId));
        // The update input has no ChannelId, and no link may land under an empty channel id.
        Assert.Empty(ChannelTagIds(Guid.Empty));

        await SendAsync(HttpMethod.Delete, $"{Admin}/{created.Id}");
        // Deleting the channel's only article leaves the channel with no tag links.
        Assert.Empty(ChannelTagIds(CMSDbContext.NewsChannelId));
    }

    [Fact]
    public async Task Insert_into_a_channel_that_does_not_exist_answers_404_and_stores_nothing()
    {
        var input = NewArticle("Lost", "t");
        input.ChannelId = Guid.NewGuid();

        await AssertNotFoundAsync(await Client.PostAsJsonAsync(Admin, input));
        // Nothing is written before the channel check: no article and, despite the tag name in the
        // input, no tag row.
        Assert.Empty(Rows<Articles>(x => x));
        Assert.Empty(Rows<Tags>(x => x));
    }
}
