/*
 * Checks that two VirtualDomainBase instances with the same id and a set object version are equal
 * and hash alike, so a HashSet keeps only one.
 */
using System.Collections.Generic;
using Ixvivex.DomainModel.Default;
using Xunit;

namespace Ixvivex.DomainModel.Tests
{
    /// <summary>
    /// Identity of the virtual domain base class: equality and hash codes of stored instances.
    /// </summary>
    public class VirtualDomainBaseTests
    {
        /// <summary>
        /// Gives the instance an id and object version 1, the state the test treats as persistent.
        /// </summary>
        private static VirtualDomainBase CreatePersistent(int id)
        {
            var instance = new VirtualDomainBase();
            instance.SetId(id);
            instance.ObjectVersion = 1;
            return instance;
        }

        [Fact]
        public void TwoPersistentInstancesWithOneIdShareAHashCode()
        {
            VirtualDomainBase first = CreatePersistent(7);
            VirtualDomainBase second = CreatePersistent(7);

            Assert.True(first.Equals(second));
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            // Equal instances with equal hash codes collapse to one entry.
            Assert.Single(new HashSet<VirtualDomainBase> { first, second });
        }
    }
}
