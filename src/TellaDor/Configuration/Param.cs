/*
 * A key and string value pair, used for the overrideParams configuration overrides.
 */
using System;

namespace TellaDor.Configuration
{
    [Serializable]
    public class Param
    {
        public string key;
        public string value;
    }
}
