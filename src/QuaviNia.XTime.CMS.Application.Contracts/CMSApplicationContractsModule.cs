/*
 * ABP module for the contracts layer, with no dependencies or configuration.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.CMS;

public class CMSApplicationContractsModule : AbpModule
{
}
