using Xunit;

// The tests open windows and modal dialogs, which WinForms under Mono runs one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
