/*
 * EF Core context for the CMS and the site entities it uses. It registers eight entity types
 * plainly, and seeds one site, two channels under that site and two categories with fixed Guids.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using QuaviNia.XTime.CMS.Article;
using QuaviNia.XTime.CMS.User;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.CMS.EntityFrameworkCore;

public class CMSDbContext : AbpDbContext<CMSDbContext>
{
    /// <summary>
    /// HasData needs explicit key values, so the seeded ids are fixed; changing one changes that
    /// seed row's key in the next migration.
    /// </summary>
    public static readonly Guid SiteId = Guid.Parse("10000000-0000-0000-0000-000000000001");
    public static readonly Guid NewsChannelId = Guid.Parse("20000000-0000-0000-0000-000000000001");
    public static readonly Guid NoticeChannelId = Guid.Parse("20000000-0000-0000-0000-000000000002");
    public static readonly Guid TechCategoryId = Guid.Parse("30000000-0000-0000-0000-000000000001");
    public static readonly Guid LifeCategoryId = Guid.Parse("30000000-0000-0000-0000-000000000002");

    public CMSDbContext(DbContextOptions<CMSDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The base call runs first, so ABP's model configuration is applied before these entity
        // registrations.
        base.OnModelCreating(modelBuilder);
        modelBuilder.Entity<Articles>();
        modelBuilder.Entity<ArticleInfos>();
        modelBuilder.Entity<ArticleCategories>();
        modelBuilder.Entity<ArticleTags>();
        modelBuilder.Entity<ArticleActions>();
        modelBuilder.Entity<Users>();
        modelBuilder.Entity<Tags>();
        modelBuilder.Entity<ChannelTags>();
        // HasData takes anonymous objects whose property names match the entity. The bare SiteId
        // member in the channel rows takes both its name and its value from the static field
        // above.
        modelBuilder.Entity<Sites>().HasData(new { Id = SiteId, Name = "QuaviNia" });
        modelBuilder.Entity<Channels>().HasData(
            new { Id = NewsChannelId, SiteId, Title = "News" },
            new { Id = NoticeChannelId, SiteId, Title = "Notice" });
        modelBuilder.Entity<Categories>().HasData(
            new { Id = TechCategoryId, Title = "Tech" },
            new { Id = LifeCategoryId, Title = "Life" });
    }
}
