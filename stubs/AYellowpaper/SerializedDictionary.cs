// Library stand-in (AYellowpaper): a dictionary the inspector can edit; at run time a plain dictionary.
using System;
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
