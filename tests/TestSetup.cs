using Xunit;

// The parts keep their state in static singletons (GlobalSettings, Scheduler): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
