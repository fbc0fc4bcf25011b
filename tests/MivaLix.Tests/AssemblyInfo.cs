using Xunit;

// The tests share the running app, its stand-ins and Mono's process-wide configuration, whose
// first read is not safe from several threads at once: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
