/*
 * Application exception with an optional message; ToString returns only a fixed short text.
 */
using System;

namespace AirCalc
{
	public class TAPIException : System.ApplicationException
	{		
		public TAPIException() {}
		public TAPIException(string str) : base(str) {}
		public override string ToString() 
		{
			return "Err";
		}
	}
}
