using Xunit;

// The website's start and the device tests' fixture each load the settings database again
// (stubs/SqlServer/postgres.sh): run one at a time, neither loads it under the feet of the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
