using Xunit;

// The engine stand-in keeps one scene for the process, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
