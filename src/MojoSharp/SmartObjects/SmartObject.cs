using System.Collections.Generic;
using MojoSharp.Compilator;
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// A scene object that carries exercise scripts as named methods and runs one when its event
    /// happens; a method still running is not started again.
    /// </summary>
    public class SmartObject : MonoBehaviour
    {
        private readonly Dictionary<string, ByteCode> methods = new Dictionary<string, ByteCode>();
        private readonly HashSet<string> running = new HashSet<string>();
        private MojoManager manager;

        public GameObject ParentObject { get; set; }

        public virtual void Start()
        {
        }

        public void AddMethod(string methodName, ByteCode code)
        {
            methods[methodName] = code;
        }

        public void Execute(string methodName)
        {
            ByteCode code;
            if (!methods.TryGetValue(methodName, out code) || !running.Add(methodName))
            {
                return;
            }
            if (ObjectUtil.IsNull(manager))
            {
                manager = FindObjectOfType<MojoManager>();
            }
            manager.VM.Run(code, () => running.Remove(methodName));
        }
    }
}
