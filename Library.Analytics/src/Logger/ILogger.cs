/*
 * Logs messages and reports exceptions. By default LogWithTrack treats an exception as Handled and
 * includes its stack trace, and each ExceptionType has a lowercase Description text.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Library.Analytics.Logger
{
	public interface ILogger
	{
		Task LogAsync(string message);

		void LogWithTrack(Exception exception, ExceptionType exceptionType = ExceptionType.Handled, bool includeStackTrace = true);
	}

	public enum ExceptionType
	{
		[Description("fatal")]
		Fatal,
		[Description("handled")]
		Handled,
		[Description("user")]
		User,
		[Description("unexpected")]
		Unexpected,
		[Description("sqlite")]
		SQLiteDB
	}
}
