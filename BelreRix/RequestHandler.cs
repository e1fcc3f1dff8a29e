/*
 * Declares an empty request handler type with no members.
 */
namespace BelreRix
{
    public class RequestHandler
    {
    }
}
