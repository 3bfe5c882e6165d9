/*
 * Logging thresholds declared in order from All up to None.
 */
using System;
namespace BestHTTP.Logger
{
	public enum Loglevels
	{
		All,
		Information,
		Warning,
		Error,
		Exception,
		None
	}
}
