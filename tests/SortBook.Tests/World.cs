using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SortBook.Tests
{
    /// <summary>Each test starts from a fresh engine world with its own PLAYER_DATA folder.</summary>
    public abstract class World : IDisposable
    {
        protected readonly string DataFolder;

        protected World()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "sortbook-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("PLAYER_DATA", DataFolder);
            Host.Player.Reset();
            // The SDK's events are static: handlers of earlier tests' scripts (some never unsubscribe) must not hear this one.
            foreach (System.Reflection.FieldInfo f in typeof(ElvoTro.APSDK).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        }

        public virtual void Dispose()
        {
            Host.Player.Reset();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
