/*
 * Holds one arrow reward: Name, Type and Count are fixed, while Timer and TimeOver stay writable;
 * the defaults are count 1 and timer -1.
 */
using System;

namespace Idle.Battle
{
	public class ArrowReward
	{
		public readonly string Name;
		public readonly string Type;
		public readonly long Count;
		public float Timer;
		public Action<ArrowReward> TimeOver;

		public ArrowReward(string name, string type, long count = 1, float timer = -1, Action<ArrowReward> timeOver = null)
		{
			Name = name;
			Type = type;
			Count = count;
			Timer = timer;
			TimeOver = timeOver;
		}
	}
}
