// Assembly settings of the tests: the Unity stand-in is static (one engine per process), so the
// tests run one after another.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
