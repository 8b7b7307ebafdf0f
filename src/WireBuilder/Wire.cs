/*
 * Declares Wire, an empty class in the WireBuilder namespace.
 */
namespace WireBuilder
{
    public class Wire
    {
    }
}
