using Xunit;

// The platform stand-in, the singletons and the settings file are shared static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
