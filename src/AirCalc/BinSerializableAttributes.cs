/*
 * Attributes read by the binary serializer: one marks the public fields and properties to write
 * and gives each an order key, and the other gives a type the version string written at the head
 * of its output.
 */
using System;

namespace AirCalc
{
	/// <summary>
	/// Defines the property or field to serialize.
	/// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)] 
    public class BinSerializable: Attribute
	{
	    private int m_Order;
	    /// <summary>
	    /// Static, so a parameterless attribute takes the order left by whichever attribute was
	    /// constructed before it.
	    /// </summary>
	    private static int m_OrderCounter=0;
        
	    public BinSerializable(int Order)
	    {
	        m_OrderCounter = Order;
	        this.m_Order=Order;
	    }
	    public BinSerializable()
	    {
	        this.m_Order=m_OrderCounter;
	        m_OrderCounter++;
	    }

	    public int Order
	    {
	        get { return this.m_Order; }
	    }

	}

    /// <see cref="AirCalc.BinarySerializer"/>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class FileVersion : Attribute
    {
        public string Version;
        public FileVersion(string version)
        {
            this.Version = version;
        }
    }
}
