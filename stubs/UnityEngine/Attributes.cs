// Stand-in for Unity's engine: SerializeField (a private field kept in scenes and prefabs).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
