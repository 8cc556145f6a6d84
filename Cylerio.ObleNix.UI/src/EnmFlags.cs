namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The flags that Utility.EnvGetFlagsFromNameWithPrefix reads from the prefix characters of
	/// an Environment name: '=' Set, '+' Create, '!' Remove, '-' Leave, '*' System.
	/// </summary>
	public enum EnmFlags
	{
		Set = 1,
		Create = 2,
		Remove = 4,
		Leave = 8,
		System = 16
	}
}
