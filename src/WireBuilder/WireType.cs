/*
 * Declares WireType, an empty class in the WireBuilder namespace.
 */
namespace WireBuilder
{
    public class WireType
    {
    }
}
