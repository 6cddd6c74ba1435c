using Xunit;

// The website's start loads the settings database again, under the feet of a test reading it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
