using Xunit;

// The stand-in engine has one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
