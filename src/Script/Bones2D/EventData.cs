/*
 * Serializable holder of an event name, string, int and float parameters and a sound.
 */
using System;

namespace Bones2D
{
    [Serializable]
    public class EventData: Object
    {
        public string eventName;
        public string stringParam;
        public int intParam;
        public float floatParam;
        public string sound;
    }
}
