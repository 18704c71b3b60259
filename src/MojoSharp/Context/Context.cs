using System.Collections.Generic;
using MojoSharp.SmartObjects;

namespace MojoSharp.Context
{
    /// <summary>
    /// What the scripts of one exercise share: its smart objects by name, its objectives and the
    /// locutions already played.
    /// </summary>
    public class Context
    {
        private readonly Dictionary<string, SmartObject> smartObjects = new Dictionary<string, SmartObject>();

        public Objectives Objectives { get; } = new Objectives();
        public Locutions Locutions { get; } = new Locutions();

        public void AddSmartObject(SmartObject smartObject)
        {
            lock (smartObjects)
            {
                smartObjects[smartObject.name] = smartObject;
            }
        }

        public SmartObject GetSmartObject(string name)
        {
            lock (smartObjects)
            {
                SmartObject smartObject;
                if (!smartObjects.TryGetValue(name, out smartObject))
                {
                    throw new KeyNotFoundException("No smart object named " + name);
                }
                return smartObject;
            }
        }
    }
}
