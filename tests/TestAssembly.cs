using Xunit;

// The setups read the instrument configuration from one global context, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
