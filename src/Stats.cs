/*
 * Shared string keys for looking up the id, name and speed stats.
 */
using UnityEngine;

public class Stats
{
    public static string ID = "id";
    public static string NAME = "name";
    public static string SPEED = "speed";
}
