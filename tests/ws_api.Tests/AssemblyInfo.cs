// The back end keeps its company and user state in statics (ALLFUNCTION.sirket, P): one request at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
