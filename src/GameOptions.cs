/*
 * Serializable container for named float and bool settings, written to and read from JSON.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameOptions
{
    public Dictionary<string, float> floatOptions = new Dictionary<string, float>();
    public Dictionary<string, bool> boolOptions = new Dictionary<string, bool>();
}
