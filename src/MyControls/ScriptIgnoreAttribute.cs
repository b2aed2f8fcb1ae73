using System;

namespace MyControls
{
	/// <summary>
	/// Members marked with it are left out by SerializeManager.Serialize.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ScriptIgnoreAttribute : Attribute
	{
	}
}
