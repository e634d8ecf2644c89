/*
 * Declares SNServer as an empty class with no members.
 */
using Zero.TelnoLio.Base;
using System.Security;
using System.Security.Cryptography;

namespace Zero.TelnoLio.Game
{
    public class SNServer
    {
        
    }
}
