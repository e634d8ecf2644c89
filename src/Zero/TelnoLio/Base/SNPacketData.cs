/*
 * Builds client-to-server packets and unpacks server-to-client ones, both by XORing the body byte
 * by byte against the 256-byte _passArr. Outgoing packets carry a rolling 16-bit id from
 * GenUnique, then the section and method bytes, then the masked body. Incoming packets start with
 * section, method and a compression flag, and the body is zlib-inflated after unmasking when that
 * flag is set.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using Zero.TelnoLio.Game;


using System.Runtime.CompilerServices;


namespace Zero.TelnoLio.Base
{
    public class SNPacketData
    {
        // Packet XOR key, 256 bytes; fill in the key agreed with the server.
        private static readonly byte[] _passArr = new byte[_len];
        
        
        private const int _len = 256;

        /// <summary>
        /// Starts at 99 so that the first id handed out is 100.
        /// </summary>
        private int uniq_ = 99;

        public SNPacketData(){
        }

        /// <summary>
        /// Ids run from 100 to 65535. After returning 65535, the next call resets the counter to 99
        /// and returns 100.
        /// </summary>
        public ushort GenUnique(){
            if ( uniq_ >= 65535 ) uniq_ = 99;
            uniq_++;
            return (ushort) ( uniq_ );
        }

        public SNBuffer GenC2SPacket(byte[] bodyData, byte sectionId, byte methodId){
            SNBuffer s2cPacket = SNBuffer.Create();
            BinaryWriter w = s2cPacket.BeginPacket();
            ushort uniq = GenUnique();
            s2cPacket.WritePacketUInt16( uniq );
            w.Write( sectionId );
            w.Write( methodId );
            // The key position starts at uniq % 256 and wraps. For example, uniq 300 starts at key
            // byte 44 and runs back to 0 after 255.
            for ( int i = uniq % _len, j = 0, n = bodyData.Length; j < n; ++j, i = ( i + 1 ) % _len ){
                w.Write( (byte)( bodyData[j] ^ _passArr[i] ) );
            }
            s2cPacket.EndPacket();
            return s2cPacket;
        }

        public byte[] ProcessS2CPacket(SNBuffer s2cPacket, out byte sectionId, out byte methodId){
            if ( s2cPacket.size >= 3 ){
                BinaryReader r = s2cPacket.BeginReading();
                sectionId = r.ReadByte();
                methodId = r.ReadByte();
                byte compressed = r.ReadByte();
                byte[] bodyBuffer = r.ReadBytes( s2cPacket.size );
                // Incoming bodies use a different key start, taken from the header. For example,
                // section 3 and method 5 give (3 * 16 + 5) % 256 = 53.
                int startPos = ( sectionId * 16 + methodId ) % _len;

                for ( int j = 0, n = bodyBuffer.Length; j < n; ++j, startPos = ( startPos + 1 ) % _len ){
                    bodyBuffer[j] = (byte)( bodyBuffer[j] ^ _passArr[startPos] );
                }
                
                // A nonzero flag means the unmasked body is zlib data. If inflating fails, the
                // error is logged and null is returned, just as for a packet that is too short.
                if ( compressed != 0 ){
                    try{
                        bodyBuffer = Pathfinding.Ionic.Zlib.ZlibStream.UncompressBuffer( bodyBuffer );
                    }
                    catch ( Exception e ){
                        ZLogger.Error( "packet({0}-{1}) uncompress buffer error: {2}", sectionId, methodId, e.Message );
                        bodyBuffer = null;
                    }
                }

                return bodyBuffer;
            }else{
                // Fewer than three bytes cannot hold the section, method and flag header, so both
                // ids come back as 0 with a null body.
                ZLogger.Error( "recevie packet not correct {0}({1})", s2cPacket.DebugContent(), s2cPacket.size );
                sectionId = 0;
                methodId = 0;
                return null;
            }
        }
    }

}
