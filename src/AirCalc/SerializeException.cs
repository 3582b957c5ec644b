/*
 * Application exception whose ToString returns a fixed text, leaving out the message and stack
 * trace.
 */
using System;

namespace AirCalc
{
	public class SerializeException : System.ApplicationException
	{
		public SerializeException() {}
		public SerializeException(string str) : base(str) {}
		public override string ToString() 
		{
			return "Error";
		}
	}
}
