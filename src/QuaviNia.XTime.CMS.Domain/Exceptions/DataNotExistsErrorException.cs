/*
 * Exception for a missing record: new DataNotExistsErrorException("Article") reads "The data of
 * Article does not exist".
 */
namespace QuaviNia.XTime.CMS.Exceptions;

public class DataNotExistsErrorException : Exception
{
    public DataNotExistsErrorException(string name) : base($"The data of {name} does not exist")
    {
    }
}
