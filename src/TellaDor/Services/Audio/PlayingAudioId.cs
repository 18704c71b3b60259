/*
 * Wraps the playing id the sound engine returns when an event is posted.
 */
namespace TellaDor.Services.Audio {
    public class PlayingAudioId {
        public uint Id { get; }
    
        public PlayingAudioId(uint id) {
            this.Id = id;
        }
    }
}
