/*
 * Two pool inflation choices, INCREMENT and DOUBLE, with INCREMENT as the zero default.
 */
namespace RENNOTIA
{
    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    }
}
