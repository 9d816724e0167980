// The program registers its SQLite functions and opens its windows from one thread; the tests do the same, one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
