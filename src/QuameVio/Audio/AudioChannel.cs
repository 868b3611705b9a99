namespace QuameVio.Audio
{
    /// <summary>
    /// A group of audio sources that AudioManager plays clips on. A channel plays at most its
    /// number of voices at once; channels with the same id are the same channel.
    /// </summary>
    public class AudioChannel
    {
        public static readonly AudioChannel DEFAULT = new AudioChannel(0, "default", 8);

        public int id { get; private set; }
        public string name { get; private set; }
        public int voices { get; private set; }

        public AudioChannel(int id, string name, int voices)
        {
            this.id = id;
            this.name = name;
            this.voices = voices;
        }
    }
}
