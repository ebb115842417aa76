/*
 * Sends Google Analytics events from either an enum value or an explicit category and action;
 * label and value are optional, and the async overloads return a TryResult.
 */
using System;
using System.Threading.Tasks;
using Library.Infrastructure;

namespace Library.Analytics.Google
{
	public interface IGoogleTracker
	{
		Task<TryResult> SendEventAsync(Enum analyticsType, string label = null, string value = null);

		void SendEvent(Enum analyticsType, string label = null, string value = null);

		Task<TryResult> SendEventAsync(string category, string action, string label = null, string value = null);
	}
}
