using Xunit;

// The tests share the user's data folder, drive mounts and the IPC channels: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
