/*
 * Defines serializable categories and severity levels for logged events.
 */
using System;

namespace Cylerio.Support
{
	[Serializable]
	public enum EventType
	{
		Assign,
		Call,
		Error,
		Condition,
		General,
		UserAction,
		Exception,
	}

	[Serializable]
	public enum EventPriority
	{
		Low,
		Medium,
		Severe,
		Fatal
	}
}
