/*
 * Holds the name of an audio bank, fixed at construction.
 */
namespace TellaDor.Services.Audio {
    public class AudioBankId {
        public string Name { get; }
    
        public AudioBankId(string name) {
            this.Name = name;
        }
    }
}
