// Windows Forms and libgdiplus under Mono are not safe to drive from several threads at once, so the
// test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
