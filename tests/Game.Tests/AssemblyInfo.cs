using Xunit;

// The stand-in engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from the game's statics as a new process has them.
[assembly: Game.Tests.FreshGame]
