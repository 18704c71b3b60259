/*
 * Pairs a Wwise state, switch or aux entry with its group, given either as numeric ids or as
 * names; the unused half stays zero or empty.
 */
namespace TellaDor.Services.Audio {
    public class AudioGroupID {
        
        public uint Id { get; }
        public uint GroupId { get; }
        public string Name { get; }
        public string GroupName { get; }
        
        /// <summary>
        /// The int overloads cast to uint, so a negative value wraps to a large number; both names
        /// stay empty, while GlobalAudioService's SetState and SetSwitch read only the names.
        /// </summary>
        public AudioGroupID(int id, int stateGroup) : this((uint)id, (uint)stateGroup, string.Empty, string.Empty) {
    
        }
    
        public AudioGroupID(uint id, int stateGroup) : this(id, (uint)stateGroup, string.Empty, string.Empty){
    
        }
    
        public AudioGroupID(string name) : this(0,0, name, string.Empty) {
            
        }
        
        public AudioGroupID(string name, string group) : this(0,0, name, group) {
            
        }

        public AudioGroupID(uint id, uint groupdId, string name, string groupName) {
            Id = id;
            GroupId = groupdId;
            Name = name;
            GroupName = groupName;
        }
    }
}
