/*
 * Boots Program in memory through WebApplicationFactory and points its Default connection string
 * at a temp SQLite file named per instance, so Program's EnsureCreated builds a fresh schema.
 * Helpers create articles through the admin API, send bare requests, check the 404 error body from
 * Program's middleware and read tables through a scoped CMSDbContext.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.EntityFrameworkCore;

namespace QuaviNia.XTime.CMS.Tests;

/// <summary>
/// The host as Program starts it, on a SQLite file of each test's own.
/// </summary>
public abstract class CmsTestBase : WebApplicationFactory<Program>
{
    protected const string Admin = "/api/cms/admin/articles";
    protected const string Public = "/api/cms/articles";
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"cms-test-{Guid.NewGuid():N}.db");

    /// <summary>
    /// _database is set by its initializer before this body runs, and CreateClient starts the host,
    /// calling ConfigureWebHost first.
    /// </summary>
    protected CmsTestBase()
    {
        Client = CreateClient();
    }

    protected HttpClient Client { get; }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Default", $"Data Source={_database}");
    }

    /// <summary>
    /// Pooled SQLite connections can keep the file open, so the pools are cleared after the host is
    /// disposed and before the file is deleted.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }

    /// <summary>
    /// Content is the title wrapped in a paragraph tag, which the tests assert back.
    /// </summary>
    protected static ArticlesCreateDto NewArticle(string title, params string[] tags) => new()
    {
        ChannelId = CMSDbContext.NewsChannelId,
        Title = title,
        Content = $"<p>{title}</p>",
        CategoryList = { CMSDbContext.TechCategoryId },
        TagList = tags.ToList()
    };

    protected async Task<ArticlesCreateResponseDto> CreateAsync(ArticlesCreateDto input)
    {
        var response = await Client.PostAsJsonAsync(Admin, input);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<ArticlesCreateResponseDto>();
    }

    protected async Task SendAsync(HttpMethod method, string url)
    {
        (await Client.SendAsync(new HttpRequestMessage(method, url))).EnsureSuccessStatusCode();
    }

    protected static async Task AssertNotFoundAsync(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();
        Assert.False(string.IsNullOrEmpty(body.GetProperty("error").GetString()));
    }

    /// <summary>
    /// A fresh scope and no tracking mean each call sees the rows as committed, not a cached
    /// context.
    /// </summary>
    protected List<T> Rows<T>(Func<IQueryable<T>, IQueryable<T>> query) where T : class
    {
        using var scope = Services.CreateScope();
        return query(scope.ServiceProvider.GetRequiredService<CMSDbContext>().Set<T>().AsNoTracking()).ToList();
    }
}
