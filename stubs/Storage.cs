// Stands for XNA 4's Microsoft.Xna.Framework.Storage (the console's storage-device selector and save containers), which
// MonoGame lacks. Small working replacement: the device is a folder on this machine (XNA_STORAGE_DIR, else
// <LocalApplicationData>/XnaAnimationCreator), picked at once without a selector; a container is a subfolder of it.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// An operation already done. Each has its own signalled wait handle, since callers close it.
    /// </summary>
    internal class CompletedResult : IAsyncResult
    {
        private WaitHandle _waitHandle;

        public CompletedResult(object value, AsyncCallback callback, object state)
        {
            Value = value;
            AsyncState = state;
            if (callback != null)
                callback(this);
        }

        public object Value { get; private set; }
        public object AsyncState { get; private set; }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }

        public WaitHandle AsyncWaitHandle
        {
            get { return _waitHandle ?? (_waitHandle = new ManualResetEvent(true)); }
        }
    }

    public class StorageDevice
    {
        private readonly string _folder;

        private StorageDevice(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// This is always true in this stub, whereas XNA's StorageDevice reports false once the
        /// device has been removed.
        /// </summary>
        public bool IsConnected { get { return true; } }

        /// <summary>
        /// The player argument is ignored here, so every player gets the same folder, whereas XNA
        /// shows the selector to the given player.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string folder = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XnaAnimationCreator");
            return new CompletedResult(new StorageDevice(folder), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return new CompletedResult(new StorageContainer(Path.Combine(_folder, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string _folder;

        internal StorageContainer(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool IsDisposed { get; private set; }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(_folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(_folder, file), mode);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(_folder, file));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
