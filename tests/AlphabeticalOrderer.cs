using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Gartavia.Tests.AlphabeticalOrderer", "Gartavia.Tests")]
[assembly: TestCaseOrderer("Gartavia.Tests.AlphabeticalOrderer", "Gartavia.Tests")]

namespace Gartavia.Tests
{
    /// <summary>
    /// Initialization is process-wide, so collections and the tests in them run by name: the
    /// uninitialized ones first.
    /// </summary>
    public class AlphabeticalOrderer : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName);
        }

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(c => c.TestMethod.Method.Name);
        }
    }
}
