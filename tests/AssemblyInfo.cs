// The game keeps its state in statics (Game.data, UIManager, Local...): test classes must not run side by side.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
