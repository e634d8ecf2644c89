/*
 * Declares SNUDPClient as an empty class with no members.
 */
namespace Zero.TelnoLio.Game
{
    public class SNUDPClient
    {
        
    }
}
