/*
 * Marks methods only; the attribute has no members of its own.
 */
using System;

namespace Tagman.Annotations
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
	}
}
