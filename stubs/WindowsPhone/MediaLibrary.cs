// Stand-in for the phone's media library (Microsoft.Xna.Framework.Media): pictures are saved as files.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public class MediaLibrary : IDisposable
    {
        // Writes the picture to SavedPictures/NAME.jpg under the current directory.
        public Picture SavePicture(string name, Stream source)
        {
            Directory.CreateDirectory("SavedPictures");
            using (FileStream file = File.Create(Path.Combine("SavedPictures", name + ".jpg")))
                source.CopyTo(file);
            return new Picture();
        }

        // The stand-in holds nothing open between saves.
        public void Dispose()
        {
        }
    }

    public sealed class Picture
    {
        internal Picture()
        {
        }
    }
}
