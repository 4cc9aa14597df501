/*
 * Empty ABP module classes for the site and module layers, in two namespaces; none of them
 * declares dependencies or configures services.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Site
{
    public class SiteDomainModule : AbpModule
    {
    }

    public class SiteApplicationContractsModule : AbpModule
    {
    }

    public class SiteApplicationModule : AbpModule
    {
    }
}

namespace QuaviNia.XTime.Module
{
    public class ModuleDomainModule : AbpModule
    {
    }

    public class ModuleApplicationContractsModule : AbpModule
    {
    }
}
