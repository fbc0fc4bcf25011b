using System;
using System.Collections.Generic;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The tests share the running app, its stand-ins and Mono's process-wide configuration, whose
// first read is not safe from several threads at once: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// The admin page tests see the app's database as a fresh start leaves it, before the device page
// tests initialize it: the test classes run in the order of their names.
[assembly: TestCollectionOrderer("MivaLix.Tests.ByName", "MivaLix.Tests")]

namespace MivaLix.Tests
{
	public class ByName : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			List<ITestCollection> ordered = new List<ITestCollection>(testCollections);
			ordered.Sort(delegate(ITestCollection x, ITestCollection y) { return String.CompareOrdinal(x.DisplayName, y.DisplayName); });
			return ordered;
		}
	}
}
