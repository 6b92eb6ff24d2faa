using Xunit;

// The tests share process-wide state the program keeps in statics (PageManager, InfoCenter,
// GlobalValues, the current directory), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
