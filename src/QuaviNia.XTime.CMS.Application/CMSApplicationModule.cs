/*
 * ABP module for the CMS application layer. It declares the CMS, Site, Module, Identity and
 * AutoMapper modules it builds on, so ABP loads and configures them first, then registers
 * AutoMapper with this assembly's profiles.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Identity;
using Volo.Abp.Modularity;
using QuaviNia.XTime.Module;
using QuaviNia.XTime.Site;

namespace QuaviNia.XTime.CMS;

[DependsOn(
    typeof(CMSDomainModule),
    typeof(CMSApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(AbpIdentityApplicationModule),
    typeof(SiteDomainModule),
    typeof(SiteApplicationContractsModule),
    typeof(SiteApplicationModule),
    typeof(ModuleDomainModule),
    typeof(ModuleApplicationContractsModule))]
public class CMSApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registers an AutoMapper-backed object mapper under the CMSApplicationModule context, the
        // one CMSAppService selects.
        context.Services.AddAutoMapperObjectMapper<CMSApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // Adds every Profile in this assembly, including the admin and public ones; validate:
            // false skips configuration validation at startup.
            options.AddMaps<CMSApplicationModule>(validate: false);
        });
    }
}
