/*
 * Implements the logger interface with empty methods, so every message and request event is
 * dropped.
 */
using UnityEngine;

public class GAEmptyLogger : IGALogger
{
	public void log(string data) 
	{
		// noop
	}

	public void logStartRequest(string url)
	{
		// noop
	}
	
	public void logSuccessfulRequest(string url)
	{
		// noop
	}
	
	public void logFailedRequest(string url, string error)
	{
		// noop
	}
}
