/*
 * The two image sizes; Large is 0, the default value.
 */
namespace Library.Domain.Enums
{
    public enum ImageSize
    {
        Large,
        Small,
    }
}
