using Xunit;

// The tests share the running app, its stand-ins and their state: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
