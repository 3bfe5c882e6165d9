/*
 * Contract for objects that receive heartbeat updates, each carrying a TimeSpan value.
 */
using System;
using UnityEngine;
namespace BestHTTP.Extensions
{
	public interface IHeartbeat
	{
		void OnHeartbeatUpdate(TimeSpan dif);
	}
}
