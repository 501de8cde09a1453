using Xunit;

// The engine stand-in is one global world (objects, time, scenes): tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
