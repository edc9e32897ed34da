/*
 * Serializable server reply with a numeric status and a message.
 */
using System;

[Serializable]
public class ResponseJson
{
	public int status;
	public string message;
}
