/*
 * Web host module; DependsOn makes ABP load CMSApplicationModule before this one.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.CMS;

[DependsOn(typeof(CMSApplicationModule))]
public class CMSHttpApiHostModule : AbpModule
{
}
