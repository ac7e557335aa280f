using Xunit;

// The Unity stand-in is one static player, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
