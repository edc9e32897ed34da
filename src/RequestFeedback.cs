/*
 * Serializable feedback body extending JsonBody, with device id, email and message text.
 */
using System;

[Serializable]
public class RequestFeedback : JsonBody
{
	public string device_id;
	public string email;
	public string content;
}
