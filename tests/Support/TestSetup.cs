using Xunit;

// The project's managers are process-wide singletons and the engine stand-in runs one player loop,
// so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
