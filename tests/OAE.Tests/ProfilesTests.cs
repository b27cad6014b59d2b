/*
 * Checks how Profiles names copies: copying a copy of "Invoices" continues the numbering at 2
 * instead of nesting a second suffix, each copy gets a new Id, and the stored list holds all three
 * profiles without a Save call.
 */
using OAEShared;
using Xunit;

namespace OAE.Tests
{
    public class ProfilesTests
    {
        [Fact]
        public void AddCopy_NumbersCopiesAfterTheHighestExistingOne()
        {
            var profiles = new Profiles();
            var original = profiles.Add();
            original.Name = "Invoices";

            var first = profiles.AddCopy(original);
            var second = profiles.AddCopy(first);

            Assert.Equal("Invoices - " + "Kopie (1)", first.Name);
            Assert.Equal("Invoices - Kopie (2)", second.Name);
            Assert.NotEqual(original.Id, first.Id);
            Assert.Equal(3, Profiles.Load().List.Count);
        }
    }
}
