// Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame lacks: one local storage
// device whose containers are folders under the user's local application data.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        /// <summary>The container's folder; it ends in a separator, so file names append directly.</summary>
        public string Path { get; private set; }

        internal StorageContainer(string titleName)
        {
            string folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), titleName);
            Directory.CreateDirectory(folder);
            Path = folder + System.IO.Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
        }
    }
}
