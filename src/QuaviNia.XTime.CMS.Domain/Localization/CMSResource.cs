/*
 * Empty class that declares no members.
 */
namespace QuaviNia.XTime.CMS.Localization;

public class CMSResource
{
}
