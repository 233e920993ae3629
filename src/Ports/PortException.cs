using System;

namespace BriviNex.Ports
{
    /// <summary>
    /// Exception class for all classes in the namespace BriviNex.Ports.
    /// </summary>
    internal class PortException : Exception 
	{
		/// <summary>
		/// constructor receiving the error message
		/// </summary>
		/// <param name="message">error message</param>
		public PortException(string message) : base(message)
		{
		}
	}
}
