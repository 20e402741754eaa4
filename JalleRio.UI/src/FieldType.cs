/*
 * Kinds of value a field can hold; None is zero.
 */
using System;

namespace JalleRio
{
	public enum FieldType
	{
		None = 0,
		String,    
		Integer,   
		Float
	}
}
