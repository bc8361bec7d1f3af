/*
 * Attribute that stores one string given at construction and returns it from Value.
 */
using UnityEngine;
using System;

public class StringValue : System.Attribute
{
	#region Properties
	
	private readonly string _value;

	#endregion
	#region Constructor
	public StringValue(string value)
	{
		 _value = value;
	}
	
	#endregion
	
	public string Value
	{
		get { return _value; }
	}
}
