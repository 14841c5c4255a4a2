using Xunit;

// The tests share one database and some read totals over whole tables: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
