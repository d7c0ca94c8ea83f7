using Xunit;

// The engine stand-in is one process-wide world, as Unity's is: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
