using UnityEngine;

public class ConsoleController
{
	/// <summary>
	/// One logged message and its kind, as a log line shows it.
	/// </summary>
	public class LogEntry
	{
		public string Message;
		public LogType Type;
	}
}
