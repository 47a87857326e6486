/*
 * Declares an empty public class in the status namespace with no members.
 */
namespace status
{
    public class Placeholder
    {
    }
    
}
