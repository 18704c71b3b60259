/*
 * A serializable event or parameter reference with public fields, built from a numeric id or a
 * name; the unused half stays 0 or empty.
 */
using System;
using Zenject;

namespace TellaDor.Services.Audio {
    [Serializable]
    public class AudioID {
        public uint Id;
        public string Name;
    
        public AudioID(int id) : this((uint)id, string.Empty) {
    
        }
    
        public AudioID(uint id) : this(id, string.Empty){
    
        }
    
        public AudioID(string name) : this(0, name) {
            
        }
    
        public AudioID(uint id, string name) {
            Id = id;
            Name = name;
        }
    }
}
