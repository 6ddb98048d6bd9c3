// The tests show forms and message boxes on one X display and share the registry's WTAppPath: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
