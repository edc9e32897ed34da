/*
 * Serializable analytics event payload: device id, event name, integer value, and typed string
 * parameters.
 */
using System;
using UnityEngine;

[Serializable]
public class AnalyticEvent : JsonBody
{
    public string device_id;
    public string event_name;
    public int event_value;
    public AnalyticParam[] event_params;
}

[Serializable]
public class AnalyticParam
{
    public string param_name;
    public string param_value_type;
    public string param_value;
}
