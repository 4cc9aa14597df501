/*
 * Base class for the CMS application services: it sets localization to CMSResource and uses the
 * object mapper registered for CMSApplicationModule.
 */
using QuaviNia.XTime.CMS.Localization;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.CMS;

public abstract class CMSAppService : ApplicationService
{
    protected CMSAppService()
    {
        LocalizationResource = typeof(CMSResource);
        ObjectMapperContext = typeof(CMSApplicationModule);
    }
}
