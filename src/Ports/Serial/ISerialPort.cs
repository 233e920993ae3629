/*
 * Lets callers reach the SerialPort object that a port class wraps.
 */
using System.IO.Ports;

namespace BriviNex.Ports.Serial
{
    public interface ISerialPort
    {
        SerialPort SerialPort { get; }
    }
}
