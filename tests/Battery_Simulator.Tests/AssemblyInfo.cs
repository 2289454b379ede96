// The program keeps its state in static fields (GlobalVar), so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
