/*
 * Serializable JsonBody payload describing a device, its operating system and an ads id.
 */
using System;
using UnityEngine;

[Serializable]
public class AnalyticInit : JsonBody
{
    public string device_id;
    public string device_name;
    public string device_model;
    public string device_os;
    public string device_os_version;
    public string ads_id;
}
